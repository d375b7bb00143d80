using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Xunit;
using MainForm = DetekceTWA.DetekceTWA;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DetekceTWA.Tests
{
	public class DetekceTWATests
	{
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		public DetekceTWATests()
		{
			// The form creates save.dta in the working directory.
			string dir = Path.Combine(Path.GetTempPath(), "twa-" + Guid.NewGuid());
			Directory.CreateDirectory(dir);
			Directory.SetCurrentDirectory(dir);
		}

		static object Get(object o, string name) => o.GetType().GetField(name, All).GetValue(o);
		static T Get<T>(object o, string name) => (T)Get(o, name);
		static void Set(object o, string name, object value) => o.GetType().GetField(name, All).SetValue(o, value);
		static object Call(object o, string name, params object[] args) => o.GetType().GetMethod(name, All).Invoke(o, args);
		static void Click(object o, string handler) => Call(o, handler, o, EventArgs.Empty);
		static string Status(MainForm f) => Get<RichTextBox>(f, "tepováfrek").Text;

		static void WriteSave(int[] save)
		{
			using (var w = new BinaryWriter(File.Create("save.dta")))
				foreach (int v in save) w.Write(v);
		}

		static int[] ReadSave()
		{
			var bytes = File.ReadAllBytes("save.dta");
			var save = new int[bytes.Length / 4];
			Buffer.BlockCopy(bytes, 0, save, 0, bytes.Length);
			return save;
		}

		/// <summary>
		/// 250 Hz, beats 200 samples apart: a narrow 1 mV R wave at sample 50 and a 0.3 mV T wave
		/// peaking at sample 110, every second T raised by alternans mV.
		/// </summary>
		static string Recording(string name, int beats = 150, double alternans = 0, string header = "250\n2\nF\nJana Nováková\n1960\n")
		{
			var text = new StringBuilder();
			var noise = new Random(1);
			for (int b = 0; b < beats; b++)
				for (int i = 0; i < 200; i++)
				{
					double t = (0.3 + (b % 2) * alternans) * Math.Exp(-Math.Pow((i - 110) / 12.0, 2));
					double v = Math.Exp(-Math.Pow((i - 50) / 2.5, 2)) + t + 0.001 * (noise.NextDouble() - 0.5);
					text.Append(v.ToString("F5")).Append('\n');
				}
			string path = Path.GetFullPath(name + ".txt");
			File.WriteAllText(path, text.ToString());
			if (header != null) File.WriteAllText(Path.ChangeExtension(path, "hdr"), header);
			return path;
		}

		/// <summary>What otevřít does once its dialog returns the file.</summary>
		static MainForm Open(string path)
		{
			var f = new MainForm();
			f.Show();
			Get<TextBox>(f, "výsledek").Text = path;
			Set(f, "cestakhlavicce", Path.ChangeExtension(path, "hdr"));
			Set(f, "nazevsouboru", Path.GetFileNameWithoutExtension(path));
			Call(f, "NačteníSouboru");
			Call(f, "odmaz");
			return f;
		}

		/// <summary>Det QRS, Det ST-T, then Detekce TWA with or without MSM.</summary>
		static MainForm Spectrum(string path, bool msm)
		{
			var f = Open(path);
			f.startQRS();
			f.detekceSTcel();
			Get<ToolStripMenuItem>(f, "ModSpekt").Checked = msm;
			Click(f, "spektral_Click");
			return f;
		}

		[Fact]
		public void DetQrsCountsBeatsAndHeartRate()
		{
			using (var f = Open(Recording("rec")))
			{
				f.startQRS();
				Assert.Equal("Počet detekovaných QRS je: 150\nTepová frekvence je: 75 tepů za min", Status(f));
			}
		}

		[Fact]
		public void WindowKeepsDesignerSizeUnlessOneIsStored()
		{
			using (var f = new MainForm())
				Assert.True(f.Width >= f.MinimumSize.Width && f.Height >= f.MinimumSize.Height);
			var save = new int[22];
			save[12] = 1100;
			save[13] = 700;
			WriteSave(save);
			using (var f = new MainForm())
				Assert.Equal(new System.Drawing.Size(1100, 700), f.Size);
		}
	}
}
