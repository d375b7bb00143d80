/*
 * Tests the DetekceTWA form against synthetic ECG recordings, using reflection to drive it. Each
 * test writes a text recording, with a header file beside it when one is wanted. It opens the
 * recording through the form's private loading steps, then calls detection and click handlers in
 * the order a user would. Private fields and handlers are found by name, so renaming any of them
 * in the form breaks these tests. Settings go through save.dta in a per-test working directory.
 */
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
		/// <summary>
		/// Instance members only, public or private, so static members of the form are out of reach
		/// of these helpers.
		/// </summary>
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		public DetekceTWATests()
		{
			// The form creates save.dta in the working directory.
			string dir = Path.Combine(Path.GetTempPath(), "twa-" + Guid.NewGuid());
			Directory.CreateDirectory(dir);
			// The working directory belongs to the whole process, which is why the assembly turns
			// off parallel test runs.
			Directory.SetCurrentDirectory(dir);
		}

		/// <summary>
		/// GetField returns null for an unknown name, so a misspelled field fails with a
		/// NullReferenceException rather than an assertion.
		/// </summary>
		static object Get(object o, string name) => o.GetType().GetField(name, All).GetValue(o);
		static T Get<T>(object o, string name) => (T)Get(o, name);
		static void Set(object o, string name, object value) => o.GetType().GetField(name, All).SetValue(o, value);
		/// <summary>
		/// GetMethod by name alone throws if the method is overloaded.
		/// </summary>
		static object Call(object o, string name, params object[] args) => o.GetType().GetMethod(name, All).Invoke(o, args);
		/// <summary>
		/// Event handlers are invoked with the object itself as sender and empty event arguments.
		/// </summary>
		static void Click(object o, string handler) => Call(o, handler, o, EventArgs.Empty);
		static string Status(MainForm f) => Get<RichTextBox>(f, "tepováfrek").Text;

		/// <summary>
		/// Each int is written as four little-endian bytes with no header, so 22 values make an
		/// 88-byte file.
		/// </summary>
		static void WriteSave(int[] save)
		{
			using (var w = new BinaryWriter(File.Create("save.dta")))
				foreach (int v in save) w.Write(v);
		}

		static int[] ReadSave()
		{
			var bytes = File.ReadAllBytes("save.dta");
			// The file length is expected to be a multiple of four, as WriteSave and the form
			// produce it.
			var save = new int[bytes.Length / 4];
			Buffer.BlockCopy(bytes, 0, save, 0, bytes.Length);
			return save;
		}

		/// <summary>
		/// 250 Hz, beats 200 samples apart: a narrow 1 mV R wave at sample 50 and a 0.3 mV T wave
		/// peaking at sample 110, every second T raised by alternans mV, each T raised by
		/// sine * sin(2 pi 60 b / 128) mV. Longer beats move the T wave later in proportion.
		/// </summary>
		static string Recording(string name, int beats = 150, double alternans = 0, string header = "250\n2\nF\nJana Nováková\n1960\n", int length = 200, double sine = 0)
		{
			var text = new StringBuilder();
			// A fixed seed makes the noise, within plus or minus 0.0005, the same on every run.
			var noise = new Random(1);
			for (int b = 0; b < beats; b++)
				for (int i = 0; i < length; i++)
				{
					// The T wave is a Gaussian centred at 50 + 0.3 * length, which is sample 110
					// for length 200 and sample 200 for length 500. Odd beats get the alternans
					// added. The sine term repeats 60 times per 128 beats, so it lands in bin 60
					// of a 128-beat spectrum.
					double t = (0.3 + (b % 2) * alternans + sine * Math.Sin(2 * Math.PI * 60 * b / 128)) * Math.Exp(-Math.Pow((i - 50 - 0.3 * length) / 12.0, 2));
					double v = Math.Exp(-Math.Pow((i - 50) / 2.5, 2)) + t + 0.001 * (noise.NextDouble() - 0.5);
					text.Append(v.ToString("F5")).Append('\n');
				}
			string path = Path.GetFullPath(name + ".txt");
			File.WriteAllText(path, text.ToString());
			// Passing a null header leaves no .hdr file, which forces the sampling rate to be
			// chosen by hand.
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
			// The MSM choice is made before the click because spektral_Click reads it then.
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
				// 200 samples at 250 Hz is 0.8 s per beat, and 60 / 0.8 gives 75 beats per minute.
				Assert.Equal("Počet detekovaných QRS je: 150\nTepová frekvence je: 75 tepů za min", Status(f));
			}
		}

		[Fact]
		public void WindowKeepsDesignerSizeUnlessOneIsStored()
		{
			using (var f = new MainForm())
				Assert.True(f.Width >= f.MinimumSize.Width && f.Height >= f.MinimumSize.Height);
			var save = new int[22];
			// Entries 12 and 13 of the settings file hold the window width and height.
			save[12] = 1100;
			save[13] = 700;
			WriteSave(save);
			using (var f = new MainForm())
				Assert.Equal(new System.Drawing.Size(1100, 700), f.Size);
		}

		[Fact]
		public void HeaderIsListedAndSetsTheSamplingRate()
		{
			using (var f = Open(Recording("rec")))
			{
				string text = Get<RichTextBox>(f, "richUdajeZhlavicky").Text;
				Assert.Contains("Jana Nováková", text);
				Assert.Contains("(žena)", text);
				// The expected age is computed from today's year, so the test stays valid over
				// time.
				Assert.Contains("1960 (" + (DateTime.Today.Year - 1960) + ")", text);
				Assert.Contains("250Hz", text);
				Assert.Equal("250", Get<ComboBox>(f, "fvz1").Text);
			}
			// An empty birth-year line must leave out the year entry, and a 500 on the first line
			// sets the rate to 500.
			using (var f = Open(Recording("man", header: "500\n1\nM\nJan\n\n")))
			{
				string text = Get<RichTextBox>(f, "richUdajeZhlavicky").Text;
				Assert.Contains("(muž)", text);
				Assert.DoesNotContain("Ročník", text);
				Assert.Equal("500", Get<ComboBox>(f, "fvz1").Text);
			}
		}

		[Fact]
		public void WithoutHeaderTheSamplingRateIsChosenByHand()
		{
			using (var f = Open(Recording("rec", header: null)))
			{
				var fvz1 = Get<ComboBox>(f, "fvz1");
				Assert.True(fvz1.Visible);
				f.startQRS();
				Assert.Equal("Není zadaná vzorkovací frekvence!", Status(f));
				fvz1.SelectedIndex = 0;
				// Picking a rate reruns QRS detection by itself, since no second startQRS call
				// comes before this check.
				Assert.StartsWith("Počet detekovaných QRS je: 150", Status(f));
			}
		}

		[Fact]
		public void DetStTFindsTheTPeaksOf128Beats()
		{
			using (var f = Open(Recording("rec")))
			{
				f.detekceSTcel();
				// ST-T detection refuses to run before QRS detection has found beats.
				Assert.StartsWith("Nelze provádět detekci S-T", Status(f));
				f.startQRS();
				f.detekceSTcel();
				var r = Get<Collection<int>>(f, "pozice2");
				var t = Get<Collection<int>>(f, "poziceST");
				Assert.Equal(128, t.Count);
				for (int i = 0; i < 128; i++)
					Assert.InRange(t[i] - r[i], 58, 62);
			}
			string path = Recording("tall");
			var lines = File.ReadAllLines(path);
			lines[5 * 200 + 50] = "1.5";
			File.WriteAllLines(path, lines);
			using (var f = Open(path))
			{
				f.startQRS();
				f.detekceSTcel();
				Assert.InRange(Get<Collection<int>>(f, "pozice2")[0], 1240, 1260);
			}
			using (var f = Open(Recording("slow", header: "500\n2\nF\nJana\n1960\n", length: 500)))
			{
				f.startQRS();
				f.detekceSTcel();
				var r = Get<Collection<int>>(f, "pozice2");
				var t = Get<Collection<int>>(f, "poziceST");
				Assert.Equal(128, t.Count);
				// With 500-sample beats the T centre moves to 50 + 150 = 200, so the R-to-T
				// spacing becomes 150.
				Assert.InRange(t[0] - r[0], 145, 155);
			}
			using (var f = Open(Recording("short", beats: 100)))
			{
				f.startQRS();
				f.detekceSTcel();
				// 100 beats are fewer than the 128 a block needs.
				Assert.Equal("Signál není vhodny pro detekci TWA", Status(f));
			}
		}

		[Fact]
		public void ManualStartBeginsTheBlockAfterTheClickedPoint()
		{
			using (var f = Open(Recording("rec")))
			{
				f.startQRS();
				Click(f, "rucne_Click");
				// Beat R peaks fall at 200b + 50. A click at x = 900 should start the block at the
				// first peak after it, which is 1050.
				Call(f, "panel1_MouseClick", f, new MouseEventArgs(MouseButtons.Left, 1, 900, 100, 0));
				f.detekceSTcel();
				var r = Get<Collection<int>>(f, "pozice2");
				Assert.InRange(r[0], 900, 1100);
				Assert.Equal(128, Get<Collection<int>>(f, "poziceST").Count);
			}
		}

		[Fact]
		public void DetekceTwaMeasuresAlternansSpectrallyAndByMsm()
		{
			using (var f = Spectrum(Recording("alt", alternans: 0.02), msm: true))
			{
				Assert.True(Get<double>(f, "k") > 40);
				var msm = Get<double[,]>(f, "poleValt2");
				for (int row = 0; row < 22; row++)
				{
					double sum = 0;
					for (int i = 0; i < 128; i++) sum += msm[row, i];
					// Of the 22 MSM rows, only rows 0 to 12 should hold any nonzero value.
					Assert.Equal(row < 13, sum > 0);
				}
				Get<TrackBar>(f, "trackBar1").Value = 4;
				Click(f, "trackBar1_Scroll");
				Assert.Contains("MSM - délka okna: 8", Status(f));
			}
			using (var f = Spectrum(Recording("rec"), msm: false))
				Assert.True(Get<double>(f, "k") < 1);
			using (var f = Spectrum(Recording("sine", sine: 0.02), msm: false))
				Assert.True(Get<Collection<float>>(f, "prepochodnotanem")[60] > 1);
		}

		[Fact]
		public void SpustitDetekceTwaRunsEveryStep()
		{
			using (var f = Open(Recording("alt", alternans: 0.02)))
			{
				Get<ToolStripMenuItem>(f, "ModSpekt").Checked = false;
				// One click runs QRS detection, ST-T detection and the spectrum.
				Click(f, "toolStripMenuItem12_Click");
				Assert.Equal(128, Get<Collection<int>>(f, "poziceST").Count);
				Assert.True(Get<bool>(f, "spektrum"));
				Assert.True(Get<double>(f, "k") > 40);
			}
		}

		[Fact]
		public void SimulationAddsAlternans()
		{
			using (var f = Spectrum(Recording("rec"), msm: false))
			{
				double plain = Get<double>(f, "ValtSpekt");
				Click(f, "toolStripTrvala_Click");
				// The simulation must raise the spectral alternans voltage by more than 1 over the
				// recording's own value.
				Assert.True(Get<double>(f, "ValtSpekt") > plain + 1);
			}
			using (var f = Open(Recording("rec")))
			{
				var ideal = Get<ToolStripMenuItem>(f, "idealprůb");
				ideal.Checked = true;
				Click(f, "idealprůb_Click");
				f.startQRS();
				f.detekceSTcel();
				Click(f, "spektral_Click");
				Get<NumericUpDown>(f, "delka1").Value = 130;
				Click(f, "buttonOk_Click");
				Get<NumericUpDown>(f, "pocatek1").Value = 90;
				Get<NumericUpDown>(f, "delka1").Value = 37;
				Click(f, "buttonOk_Click");
				var msm = Get<double[,]>(f, "poleValt2");
				int highest = 0;
				for (int i = 0; i < 128; i++)
					if (msm[0, 128 + i] > msm[0, 128 + highest]) highest = i;
				// Row 0 holds its second block of 128 values from column 128. The largest of them
				// should fall within 91 to 126, the span that begins at 90 with length 37.
				Assert.InRange(highest, 91, 126);
				Assert.True(msm[0, 255] > 0);
			}
		}

		[Fact]
		public void DetailShowsTheBinsAroundAlternansAndZpetTheWholeSpectrum()
		{
			using (var f = Spectrum(Recording("rec"), msm: false))
			{
				var points = Get<Collection<int>>(f, "prepochodnota");
				Click(f, "buttonDetail_Click");
				// The detail view keeps 27 plotted bins, and the back button restores all 128.
				Assert.Equal(27, points.Count);
				Click(f, "buttonZpet_Click");
				Assert.Equal(128, points.Count);
			}
		}

		[Fact]
		public void FilterDialogWritesTheCutoffsAndKeepsTheRest()
		{
			string jmeno;
			using (var main = new MainForm()) jmeno = Get<string>(main, "jmeno");
			var save = new int[22];
			for (int i = 0; i < 22; i++) save[i] = i + 100;
			save[0] = 10;
			save[1] = 30;
			WriteSave(save);
			using (var dialog = new Form2(jmeno))
			{
				var lower = Get<NumericUpDown>(dialog, "numericDolniKmit");
				var upper = Get<NumericUpDown>(dialog, "numericHorniKmit");
				Assert.Equal(new decimal[] { 10, 30 }, new[] { lower.Value, upper.Value });
				Click(dialog, "buttonPuvodniNastaveni_Click");
				Assert.Equal(new decimal[] { 12, 26 }, new[] { lower.Value, upper.Value });
				lower.Value = 16;
				upper.Value = 16;
				// Both cutoffs set to 16 push the lower one down to 15, so it stays below the
				// upper.
				Assert.Equal(new decimal[] { 15, 16 }, new[] { lower.Value, upper.Value });
				lower.Value = 18;
				// A lower cutoff of 18 lifts the upper one to 19.
				Assert.Equal(19, upper.Value);
				Click(dialog, "buttonOkFiltr_Click");
			}
			save[0] = 18;
			save[1] = 19;
			// Only entries 0 and 1 may change, and the other values from 102 upwards must survive
			// the dialog.
			Assert.Equal(save, ReadSave());
		}

		[Fact]
		public void SettingsAreSavedReadBackAndReset()
		{
			using (var f = new MainForm())
			{
				Get<NumericUpDown>(f, "zoom").Value = 3;
				Get<ToolStripMenuItem>(f, "ModSpekt").Checked = false;
				Get<ToolStripComboBox>(f, "prah").Text = "40";
				Click(f, "uložNastaveníToolStripMenuItem_Click");
			}
			using (var f = new MainForm())
			{
				Assert.Equal(3, Get<NumericUpDown>(f, "zoom").Value);
				Assert.False(Get<ToolStripMenuItem>(f, "ModSpekt").Checked);
				Assert.Equal("40", Get<ToolStripComboBox>(f, "prah").Text);
			}
			var save = ReadSave();
			save[0] = 10;
			save[1] = 30;
			WriteSave(save);
			using (var f = new MainForm())
				Click(f, "původníNastaveníToolStripMenuItem_Click");
			var reset = new int[22];
			reset[0] = 10;
			reset[1] = 30;
			// The reset zeroes every entry except the two cutoffs, which keep 10 and 30.
			Assert.Equal(reset, ReadSave());
		}

		[Fact]
		public void SavedResultsOpenWithValtKAndSpectrum()
		{
			var tws = new double[5800];
			// Rows of 256 doubles map offset 5 * 256 + 7 to MSM cell [5, 7], and 5632 = 22 * 256
			// begins the 128 spectrum values.
			tws[5 * 256 + 7] = 2.5;
			for (int i = 0; i < 128; i++) tws[5632 + i] = 270 - i;
			tws[5790] = 3.25;
			// Offsets 5790 and 5791 must come back as Valt and k in the status text.
			tws[5791] = 12.5;
			tws[5799] = 1;
			string path = Path.GetFullPath("rec.tws");
			using (var w = new BinaryWriter(File.Create(path)))
				foreach (double v in tws) w.Write(v);
			using (var f = new MainForm())
			{
				f.Show();
				Get<TextBox>(f, "výsledek").Text = path;
				Call(f, "Načtenítws");
				Call(f, "Otevrenitws");
				Assert.StartsWith("Valt=" + 3.25 + "uV", Status(f));
				Assert.Contains("k=" + 12.5, Status(f));
				Assert.Equal(2.5, Get<double[,]>(f, "poleValt2")[5, 7]);
				var spectrum = Get<Collection<float>>(f, "prepochodnotanem");
				Assert.Equal(128, spectrum.Count);
				Assert.Equal(12.7f, spectrum[127], 4);
			}
		}

		[Fact]
		public void ZoomTwoHalvesThePlottedPoints()
		{
			using (var f = Open(Recording("rec")))
			{
				var points = Get<Collection<int>>(f, "prepochodnota");
				// 150 beats of 200 samples give 30000 points at zoom 1, and zoom 2 halves them to
				// 15000.
				Assert.Equal(30000, points.Count);
				Get<NumericUpDown>(f, "zoom").Value = 2;
				Assert.Equal(15000, points.Count);
			}
		}
	}
}
