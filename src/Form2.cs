/*
 * A dialog that edits the lower and upper cutoff of the QRS detector filter and saves them as the
 * first two Int32 values of a binary file whose path the constructor receives. The constructor
 * loads the file if it exists, the ValueChanged handlers keep lower below upper, and OK writes
 * every slot back.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;

namespace DetekceTWA
{
	public class Form2 : Form
	{
		private Button buttonOkFiltr;
		private Button buttonStornofiltr;
		private Button buttonPuvodniNastaveni;
		private NumericUpDown numericDolniKmit;
		private NumericUpDown numericHorniKmit;
		private Label label1;
		private Label label2;
		private String jmeno;

		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Mirrors the whole file as 22 Int32 slots; only slots 0 and 1 are edited here, and the
		/// rest are written back as read.
		/// </summary>
		private int[] save = new int[22];

		/**************************************************/
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		public Form2(String jmeno2)
		{

			jmeno = jmeno2;
			InitializeComponent();
			if(!File.Exists(jmeno))
			{
			}
			else
			{
			FileStream fs = new FileStream(jmeno, FileMode.Open);
			BinaryReader _BinaryReader = new BinaryReader(fs);
			try
			{
				int i = 0;
				// Reads ints until the stream ends; the swallowed EndOfStreamException is the
				// loop's only exit.
				while (true)
				{
					save[i] = _BinaryReader.ReadInt32();
					i++;
				}

			}
			catch(EndOfStreamException e)
			{
			}
			finally
			{
				_BinaryReader.Close();
			}
			// Zero or negative stored values keep the designer defaults, 12 and 26; setting a
			// value fires ValueChanged, which may shift the other spinner.
			if(save[0] > 0)
			numericDolniKmit.Value = save[0];
			if (save[1] > 0)
			numericHorniKmit.Value = save[1];
			}
		

		}


		private void InitializeComponent()
		{
			this.buttonOkFiltr = new System.Windows.Forms.Button();
			this.buttonStornofiltr = new System.Windows.Forms.Button();
			this.buttonPuvodniNastaveni = new System.Windows.Forms.Button();
			this.numericDolniKmit = new System.Windows.Forms.NumericUpDown();
			this.numericHorniKmit = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.numericDolniKmit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericHorniKmit)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonOkFiltr
			// 
			this.buttonOkFiltr.Location = new System.Drawing.Point(197, 122);
			this.buttonOkFiltr.Name = "buttonOkFiltr";
			this.buttonOkFiltr.Size = new System.Drawing.Size(75, 23);
			this.buttonOkFiltr.TabIndex = 0;
			this.buttonOkFiltr.Text = "OK";
			this.buttonOkFiltr.UseVisualStyleBackColor = true;
			this.buttonOkFiltr.Click += new System.EventHandler(this.buttonOkFiltr_Click);
			// 
			// buttonStornofiltr
			// 
			this.buttonStornofiltr.Location = new System.Drawing.Point(116, 122);
			this.buttonStornofiltr.Name = "buttonStornofiltr";
			this.buttonStornofiltr.Size = new System.Drawing.Size(75, 23);
			this.buttonStornofiltr.TabIndex = 1;
			this.buttonStornofiltr.Text = "Storno";
			this.buttonStornofiltr.UseVisualStyleBackColor = true;
			this.buttonStornofiltr.Click += new System.EventHandler(this.buttonStornofiltr_Click);
			// 
			// buttonPuvodniNastaveni
			// 
			this.buttonPuvodniNastaveni.Location = new System.Drawing.Point(35, 122);
			this.buttonPuvodniNastaveni.Name = "buttonPuvodniNastaveni";
			this.buttonPuvodniNastaveni.Size = new System.Drawing.Size(75, 23);
			this.buttonPuvodniNastaveni.TabIndex = 2;
			this.buttonPuvodniNastaveni.Text = "Původní nastavení";
			this.buttonPuvodniNastaveni.UseVisualStyleBackColor = true;
			this.buttonPuvodniNastaveni.Click += new System.EventHandler(this.buttonPuvodniNastaveni_Click);
			// 
			// numericDolniKmit
			// 
			this.numericDolniKmit.Location = new System.Drawing.Point(61, 58);
			this.numericDolniKmit.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
			this.numericDolniKmit.Name = "numericDolniKmit";
			this.numericDolniKmit.Size = new System.Drawing.Size(47, 20);
			this.numericDolniKmit.TabIndex = 3;
			this.numericDolniKmit.Value = new decimal(new int[] {
            12,
            0,
            0,
            0});
			this.numericDolniKmit.ValueChanged += new System.EventHandler(this.numericDolniKmit_ValueChanged);
			// 
			// numericHorniKmit
			// 
			this.numericHorniKmit.Location = new System.Drawing.Point(181, 58);
			this.numericHorniKmit.Maximum = new decimal(new int[] {
            35,
            0,
            0,
            0});
			this.numericHorniKmit.Minimum = new decimal(new int[] {
            15,
            0,
            0,
            0});
			this.numericHorniKmit.Name = "numericHorniKmit";
			this.numericHorniKmit.Size = new System.Drawing.Size(47, 20);
			this.numericHorniKmit.TabIndex = 4;
			this.numericHorniKmit.Value = new decimal(new int[] {
            26,
            0,
            0,
            0});
			this.numericHorniKmit.ValueChanged += new System.EventHandler(this.numericHorniKmit_ValueChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(32, 42);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(108, 13);
			this.label1.TabIndex = 5;
			this.label1.Text = "Dolní mezní kmitočet";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(156, 42);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(109, 13);
			this.label2.TabIndex = 6;
			this.label2.Text = "Horní mezní kmitočet";
			// 
			// Form2
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(308, 181);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.numericHorniKmit);
			this.Controls.Add(this.numericDolniKmit);
			this.Controls.Add(this.buttonPuvodniNastaveni);
			this.Controls.Add(this.buttonStornofiltr);
			this.Controls.Add(this.buttonOkFiltr);
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(316, 215);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(316, 215);
			this.Name = "Form2";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Nastavení filtru detektoru QRS";
			((System.ComponentModel.ISupportInitialize)(this.numericDolniKmit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericHorniKmit)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		/**************************************************/
		private void buttonStornofiltr_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		/**************************************************/
		private void buttonPuvodniNastaveni_Click(object sender, EventArgs e)
		{
			this.numericDolniKmit.Value = 12;
			this.numericHorniKmit.Value = 26;
		}

		/**************************************************/
		private void buttonOkFiltr_Click(object sender, EventArgs e)
		{
			// Rereads the file so slots it holds are taken as they are now before two are
			// overwritten.
			FileStream fs = new FileStream(jmeno, FileMode.OpenOrCreate);
			BinaryReader _BinaryReader = new BinaryReader(fs);
			try
			{
				int i = 0;
				while (true)
				{
					save[i] = _BinaryReader.ReadInt32();
					i++;
				}

			}
			catch (EndOfStreamException e1)
			{
			}
			finally
			{
				_BinaryReader.Close();
			}

			// Create truncates the file, so it is rewritten in full: 22 ints, 88 bytes.
			FileStream fs2 = new FileStream(jmeno, FileMode.Create);
			BinaryWriter _BinaryWriter = new BinaryWriter(fs2);

			save[0] = (Int32)(this.numericDolniKmit.Value);
			save[1] = (Int32)(this.numericHorniKmit.Value);

			for (int i = 0; i < save.Length; i++)
			{
				_BinaryWriter.Write(save[i]);
			}

			_BinaryWriter.Close();
			this.Close();
		}

		private void numericDolniKmit_ValueChanged(object sender, EventArgs e)
		{
			// Keeps the lower cutoff below the upper: lower reaching or passing upper puts the upper
			// one above it, e.g. 20 and 20 become 20 and 21.
			if (this.numericHorniKmit.Value <= this.numericDolniKmit.Value)
				this.numericHorniKmit.Value = this.numericDolniKmit.Value + 1;
		}

		/// <summary>
		/// Mirrors the lower handler: upper 15 with lower 15 sets lower to 14.
		/// </summary>
		private void numericHorniKmit_ValueChanged(object sender, EventArgs e)
		{
			if (this.numericHorniKmit.Value <= this.numericDolniKmit.Value)
				this.numericDolniKmit.Value = this.numericHorniKmit.Value - 1;
		}
	}
}
