/*
 * Loads one ECG lead from a text file with one sample per line, plus an optional .hdr file beside
 * it giving sampling rate, lead, sex, name and birth year. It finds R peaks by band-pass filtering
 * through FFTW, squaring and adaptive thresholding, then measures T-wave alternans over a block of
 * 129 beats. The stages run in a fixed order that later stages check through flags: otevřít/Přečti
 * fill col, detekceQRS fills pozicenem and replaces col with a baseline-filtered copy,
 * detekceSTcel picks 129 beats into pozice2 and places T peaks in poziceST, and spektr builds the
 * beat spectrum and, when the MSM item is checked, the moving-window curves kept in poleValt2. The
 * stages pass data through shared fields such as filtr, xkrealna, xkimag and xnrealna, not through
 * parameters. Everything is drawn onto panel1 with CreateGraphics, so each handler sets stop to
 * false, calls Refresh and redraws; Paint redraws only when stop is true.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;
using fftwlib;

namespace DetekceTWA
{
	/// <summary>
	/// The form keeps every stage's intermediate results as fields, so a stage run out of order
	/// reads whatever an earlier run left behind; detekceQRS1, detekceST1, spektrum and twsfile
	/// record how far the pipeline has got.
	/// </summary>
	public class DetekceTWA : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem5;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem11;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem12;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem Zavřít;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem4;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem9;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem10;
		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.Button Konec;
		/// <summary>
		/// Hidden box whose Text holds the full path of the opened file; Přečti and Načtenítws open
		/// the file through it, and detekceQRS treats empty text as "no file".
		/// </summary>
		private System.Windows.Forms.TextBox výsledek;
		private System.Windows.Forms.Button filtrace2;
		private System.Windows.Forms.ToolStripMenuItem Detektor_QRS;
		private System.Windows.Forms.ToolStripMenuItem Filtr;
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// Sampling-rate chooser; detekceQRS parses its Text into fvz, and empty text stops
		/// detection with a warning instead.
		/// </summary>
		private System.Windows.Forms.ComboBox fvz1;
		private System.Windows.Forms.Button detekceST;
		public System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.HScrollBar hScrollBar1;
		private Label label2;
		/// <summary>
		/// In the signal view this is the number of samples per pixel (1 to 6); in the spectral
		/// view with the ideal template it is reused as the number of alternans regions, 1 or 2.
		/// </summary>
		private NumericUpDown zoom;
		/// <summary>
		/// Status box; find128 and test128 write fixed messages here that detekceSTcel and
		/// detekceS_T later compare literally, so those strings act as error codes.
		/// </summary>
		private RichTextBox tepováfrek;
		private Panel ikony;
		private Button rucne;
		private ToolTip toolTip1;
		private RadioButton zaporna;
		private RadioButton kladna;
		private Button spektral;
		/// <summary>
		/// Value 4..16; the MSM window length is twice the value (8..32 beats) and the matching
		/// poleValt2 row is value minus 4, computed everywhere as (delka - 8) / 2.
		/// </summary>
		private TrackBar trackBar1;
		private ToolStripMenuItem ModSpekt;
		private Label label3;
		private ToolStripMenuItem toolStripMenuItem6;
		private ToolStripMenuItem idealprůb;
		private ToolStripMenuItem real;
		private Button buttonOk;
		/// <summary>
		/// Start beat and length (pocatek1/delka1, pocatek2/delka2) of the alternans regions
		/// written into the ideal template by MSMvypocet.
		/// </summary>
		private NumericUpDown pocatek1;
		private NumericUpDown pocatek2;
		private NumericUpDown delka2;
		private NumericUpDown delka1;
		private Label labelpocalt;
		private Label labelDelkaalt;
		private Button buttonDetail;
		private Button buttonZpet;
		private Label label7;
		private Label label4;
		private Label label5;
		private Label label6;
		private RichTextBox richUdajeZhlavicky;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem uložNastaveníToolStripMenuItem;
        private ToolStripMenuItem původníNastaveníToolStripMenuItem;
        private ToolStripMenuItem uložitVýsledekToolStripMenuItem;
        private ToolStripMenuItem toolStripTrvala;
        private ToolStripMenuItem toolStripPrechodna;
        private ToolStripMenuItem toolStripMenuNastavpr;
        /// <summary>
        /// QRS threshold as a percentage of the running peak; only the listed values 20..50 are
        /// accepted, anything else is reset to 30.
        /// </summary>
        private ToolStripComboBox prah;
		#region Promenné
		/// <summary>
		/// Path of the header file: the data file path with its last three characters replaced by
		/// "hdr".
		/// </summary>
		private string cestakhlavicce;
		/// <summary>
		/// File name without a .txt or .tws extension, shown in the header box and offered as the
		/// default name when saving results.
		/// </summary>
		private string nazevsouboru;
        /// <summary>
        /// FFTW working set: InitFFTW allocates and pins these and builds both plans, and FreeFFTW
        /// releases them, so each FFT or IFFT call brackets exactly one InitFFTW/FreeFFTW pair.
        /// </summary>
        private float[] xn;
        private IntPtr pin;
        private IntPtr pout;
        private IntPtr fplan1;
        private IntPtr fplan2;
        private float[] fin;
        private float[] fout;
        private GCHandle hin;
        private GCHandle hout;
        /// <summary>
        /// Full path of save.dta as resolved when the constructor opens it relative to the working
        /// directory.
        /// </summary>
        private string jmeno;
        /// <summary>
        /// Real and imaginary parts of the most recent forward FFT; filtrace reads them, so any
        /// later FFT (for example in spektralvypocet) replaces the spectrum that odstrss and
        /// detekcevrchT filter.
        /// </summary>
        private Collection<float> xkrealna = new Collection<float>();
		private Collection<float> xkimag = new Collection<float>();
        /// <summary>
        /// Real parts of the most recent inverse FFT, already divided by the transform length.
        /// </summary>
        private Collection<float> xnrealna = new Collection<float>();
		/// <summary>
		/// The loaded signal; detekce overwrites it with the baseline-filtered copy, and all later
		/// stages index it by sample position.
		/// </summary>
		private Collection<float> col = new Collection<float>();
		/// <summary>
		/// Lines of the header file; an empty collection means no header, which keeps the
		/// sampling-rate chooser visible.
		/// </summary>
		private Collection<string> hlav = new Collection<string>();
		/// <summary>
		/// Squared, band-passed signal used for peak search; detekce zeroes samples around rejected
		/// peaks here before running itself again.
		/// </summary>
		private Collection<float> umocni = new Collection<float>();
        /// <summary>
        /// Interleaved real/imaginary float buffer: FFT fills it with the signal, filtrace with the
        /// masked spectrum, and InitFFTW copies it in and clears it.
        /// </summary>
        private Collection<float> filtr = new Collection<float>();
		/// <summary>
		/// Amplitude at each of the 129 block peaks; oprava leaves it empty when too few beats
		/// remain, which test128 reports as an unsuitable signal.
		/// </summary>
		private Collection<float> vrchol2 = new Collection<float>();
        /// <summary>
        /// Samples from the first to the 129th block peak; after ST detection přepočet plots this
        /// instead of col.
        /// </summary>
        private Collection<float> signal128 = new Collection<float>();
		/// <summary>
		/// Sample indices of the 129 peaks in the block being analysed (128 beat intervals).
		/// </summary>
		private Collection<int> pozice2 = new Collection<int>();
        /// <summary>
        /// Working list of detected peak indices; find128 and oprava read it, and manual mode trims
        /// it from the front.
        /// </summary>
        private Collection<int> pozicenem = new Collection<int>();
        /// <summary>
        /// One entry per beat in the block: first the ST point after each R peak, then shifted by
        /// vrcholT to the T peak.
        /// </summary>
        private Collection<int> poziceST = new Collection<int>();
        /// <summary>
        /// Copy of the final detection so detekceSTcel can restart from the full peak list after
        /// find128 trimmed pozicenem.
        /// </summary>
        private Collection<int> pozicepuvod = new Collection<int>();

		/// <summary>
		/// Alternans voltage and its ratio to the noise spread from spektralvypocet, or read back
		/// from a .tws file; the local decimal k in přepočet and buttonDetail_Click hides this
		/// field.
		/// </summary>
		private double ValtSpekt = 0;
		private double k = 0;
		/// <summary>
		/// 22 rows, of which PametValt2 fills rows 0..12 (window lengths 8..32); columns 0..127
		/// hold the measured curve and 128..255 the template curve, and the .tws format stores all
		/// 22 rows.
		/// </summary>
		private double[,] poleValt2 = new double[22, 256];
		/// <summary>
		/// Settings from save.dta: 0 and 1 QRS band edges in Hz, 2 zoom, 3 set to 1 when MSM is
		/// off, 4 ideal template, 5 permanent simulation, 6 spectral zoom, 7-10 region starts and
		/// lengths, 11 maximized, 12-13 width and height, 15 transient simulation, 16 threshold;
		/// zero means unset.
		/// </summary>
		private int[] save = new int[22];

		/// <summary>
		/// Offset in samples from the ST point to the T peak, measured on the first beat only and
		/// applied to all.
		/// </summary>
		private int vrcholT = 0;
		
		#endregion
		//obsluha programu
		private int počet = 0;

		#region promenné



		/// <summary>
		/// Band edges in Hz used by filtrace; detekceQRS loads them from settings, detekce resets
		/// them to a heart-rate-based high-pass and the Nyquist frequency, and detekcevrchT lowers
		/// the upper edge to 25.
		/// </summary>
		private float dolnikmitočet = 11;
		private	int horníkmitočet = 26;
		/// <summary>
		/// Sampling rate in Hz; many window sizes are fractions of it, e.g. fvz / 5 = 50 samples
		/// (0.2 s) at 250 Hz.
		/// </summary>
		private	float fvz = 250;
		/// <summary>
		/// Heart rate in beats per minute from vypocetTF, truncated to a whole number.
		/// </summary>
		private float tepováfrekvence = 0;
		
		
		/// <summary>
		/// Pixel y values of the curve currently drawn: the decimated signal in the signal view,
		/// the scaled spectrum in the spectral view.
		/// </summary>
		private Collection<int> prepochodnota = new Collection<int>();
        /// <summary>
        /// Unscaled spectrum values kept beside the pixel values so the detail view and the return
        /// from it can rescale them.
        /// </summary>
        private Collection<float> prepochodnotanem = new Collection<float>();
        /// <summary>
        /// Pixel rows and matching labels of the horizontal grid lines, built together by přepočet
        /// or buttonDetail_Click.
        /// </summary>
        private Collection<int> prepochodnotaosyy = new Collection<int>();
        private Collection<decimal> skuthodnotaosyy = new Collection<decimal>();

        #region odzkoušení
        /// <summary>
        /// Raw contents of a .tws file, 5800 doubles laid out as written by
        /// uložitVýsledekToolStripMenuItem_Click.
        /// </summary>
        private double[] kotevr = new double[5800];
        #endregion

		/// <summary>
		/// Samples per plotted point, taken from zoom in přepočet.
		/// </summary>
		private int z = 1;
		/// <summary>
		/// True once a signal has been loaded and can be drawn.
		/// </summary>
		private bool graf = false;
		/// <summary>
		/// Stage flags; detekceSTcel refuses to run unless QRS detection is done and ST detection
		/// is not.
		/// </summary>
		private bool detekceQRS1 = false;
		private bool detekceST1 = false;
		/// <summary>
		/// When true, kresleni and kresleniSpektr draw iko into the small icon panel.
		/// </summary>
		private bool ikona = false;
		/// <summary>
		/// Paint only redraws while this is true; handlers set it false so their Refresh clears the
		/// panel without Paint drawing stale data, then draw themselves.
		/// </summary>
		private bool stop = true;
		/// <summary>
		/// True while the spectral view is shown; Paint and zoom changes switch behaviour on it.
		/// </summary>
		private bool spektrum = false;
		/// <summary>
		/// Set only during buttonOk_Click so MSMvypocet analyses the ideal template instead of the
		/// measured beats.
		/// </summary>
		private bool idealTWA = false;
		/// <summary>
		/// True after a .tws file is loaded; zoom changes are then ignored and Paint also redraws
		/// the stored result.
		/// </summary>
		bool twsfile = false;

		/// <summary>
		/// Horizontal scroll offset in plotted points, read from hScrollBar1 in kresleni.
		/// </summary>
		private int c = 0;
		private Icon iko = SystemIcons.Error;

		//transparent okna kde se pozicí kurzoru hledaji špičky cyklů
		private int x = 0;
		/// <summary>
		/// Manual start mode: when true, a click on the panel stores x and find128 drops all peaks
		/// left of that point.
		/// </summary>
		private bool bod = false;
		#endregion

		/// <summary>
		/// Rising half of a bump, 30 values up to 0.999; plneniVlnyT mirrors it into a 60-sample
		/// symmetric bump added to alternate beats in simulations.
		/// </summary>
		private double[] gaus = new double[]
		{ 0.01111, 0.014991, 0.02,0.02648,0.03465,0.0449,0.0575,0.0729,
			0.09163,0.1138,0.14,0.17,0.205,0.245,0.2887,0.337,0.39,0.446,0.5047,0.5655,0.627,0.688,0.747,0.8037,0.855,0.9,0.938,0.9682,0.988,0.999
		}; 


		/// <summary>
		/// Builds the controls, then applies the saved settings from save.dta to them.
		/// </summary>
		public DetekceTWA()
		{	
			// Must run first, because the settings below are written straight into the controls.
			InitializeComponent();

			// OpenOrCreate makes an empty save.dta on first run; nothing is read then, save stays
			// all zeros and every check below keeps the designer defaults.
			System.IO.FileStream fs6 = new FileStream("save.dta", FileMode.OpenOrCreate);
			BinaryReader _BinaryReader = new BinaryReader(fs6);
			
			// FileStream.Name is the full path, so later reads and writes of the settings hit the
			// same file even if the working directory changes.
			jmeno = fs6.Name;

			try
			{
				// Zde se načítají zatím bez formátu,protože program dole nezačíná od 0	
				int i = 0;
				// Reads Int32 values until the stream ends; EndOfStreamException is the normal
				// exit from this loop.
				while (true)
				{
					
					save[i]=_BinaryReader.ReadInt32();
				
					i++;
					
					
				}
			}
			catch (EndOfStreamException)
			{		
				_BinaryReader.Close();
			}
			// Each setting is applied only when nonzero, because zero marks "not saved".
			if (save[2] > 0) zoom.Value = save[2];
			// Index 3 stores 1 when MSM was switched off, the reverse of the menu's checked
			// default.
			if (save[3] == 1)
			{
				ModSpekt.Checked = false;
			}
			if (save[4] == 1)
			{
				idealprůb.Checked = true;
			}
			if (save[5] == 1) 
			{
				toolStripTrvala.Checked = true;
			}
            if (save[15] == 1)
            {
                toolStripPrechodna.Checked = true;
            }
			// Saved width and height are used only when the window was not maximized.
			if (save[11] == 1) WindowState = FormWindowState.Maximized;
			else
			{
				if (save[12] > 0) Width = save[12];
				if (save[13] > 0) Height = save[13];
			}
			// The start beats are applied even when zero, since 0 is a valid start.
			pocatek1.Value = save[7];
			pocatek2.Value = save[8];
			// Lengths below 8 are skipped because 8 is the controls' minimum; 0 would throw.
			if (save[9] > 7) delka1.Value = save[9];
			if (save[10] > 7) delka2.Value = save[10];

            // Only thresholds from 20 up are restored, matching the lowest entry in the list.
            if (save[16] > 19) prah.Text = Convert.ToString(save[16]);

		}





		/// <summary>
		/// Releases the designer's component container; the FFTW buffers are released per transform
		/// by FreeFFTW, not here.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Designer-built layout; it wires every event handler used below and sets the ranges the
		/// code relies on: zoom 1..6, trackBar1 4..16, pocatek 0..119, delka from 8, and AutoCheck
		/// off on the polarity buttons so their click handlers manage the checks.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.uložitVýsledekToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem11 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem12 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.Zavřít = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
			this.Detektor_QRS = new System.Windows.Forms.ToolStripMenuItem();
			this.Filtr = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuNastavpr = new System.Windows.Forms.ToolStripMenuItem();
			this.prah = new System.Windows.Forms.ToolStripComboBox();
			this.ModSpekt = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripMenuItem();
			this.idealprůb = new System.Windows.Forms.ToolStripMenuItem();
			this.real = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripTrvala = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripPrechodna = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.uložNastaveníToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.původníNastaveníToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem10 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.Konec = new System.Windows.Forms.Button();
			this.výsledek = new System.Windows.Forms.TextBox();
			this.filtrace2 = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.fvz1 = new System.Windows.Forms.ComboBox();
			this.detekceST = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.hScrollBar1 = new System.Windows.Forms.HScrollBar();
			this.label2 = new System.Windows.Forms.Label();
			this.zoom = new System.Windows.Forms.NumericUpDown();
			this.tepováfrek = new System.Windows.Forms.RichTextBox();
			this.ikony = new System.Windows.Forms.Panel();
			this.rucne = new System.Windows.Forms.Button();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.kladna = new System.Windows.Forms.RadioButton();
			this.zaporna = new System.Windows.Forms.RadioButton();
			this.spektral = new System.Windows.Forms.Button();
			this.trackBar1 = new System.Windows.Forms.TrackBar();
			this.label3 = new System.Windows.Forms.Label();
			this.buttonOk = new System.Windows.Forms.Button();
			this.pocatek1 = new System.Windows.Forms.NumericUpDown();
			this.pocatek2 = new System.Windows.Forms.NumericUpDown();
			this.delka2 = new System.Windows.Forms.NumericUpDown();
			this.delka1 = new System.Windows.Forms.NumericUpDown();
			this.labelpocalt = new System.Windows.Forms.Label();
			this.labelDelkaalt = new System.Windows.Forms.Label();
			this.buttonDetail = new System.Windows.Forms.Button();
			this.buttonZpet = new System.Windows.Forms.Button();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.richUdajeZhlavicky = new System.Windows.Forms.RichTextBox();
			this.menuStrip1.SuspendLayout();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.zoom)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBar1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pocatek1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pocatek2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.delka2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.delka1)).BeginInit();
			this.SuspendLayout();
			// 
			// toolStripMenuItem2
			// 
			this.toolStripMenuItem2.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1,
            this.uložitVýsledekToolStripMenuItem,
            this.toolStripMenuItem5,
            this.toolStripSeparator1,
            this.Zavřít});
			this.toolStripMenuItem2.Name = "toolStripMenuItem2";
			this.toolStripMenuItem2.Size = new System.Drawing.Size(53, 20);
			this.toolStripMenuItem2.Text = "Soubor";
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(159, 22);
			this.toolStripMenuItem1.Text = "Otevřít";
			this.toolStripMenuItem1.Click += new System.EventHandler(this.toolStripMenuItem1_Click);
			// 
			// uložitVýsledekToolStripMenuItem
			// 
			this.uložitVýsledekToolStripMenuItem.Enabled = false;
			this.uložitVýsledekToolStripMenuItem.Name = "uložitVýsledekToolStripMenuItem";
			this.uložitVýsledekToolStripMenuItem.Size = new System.Drawing.Size(159, 22);
			this.uložitVýsledekToolStripMenuItem.Text = "Uložit výsledek ";
			this.uložitVýsledekToolStripMenuItem.Click += new System.EventHandler(this.uložitVýsledekToolStripMenuItem_Click);
			// 
			// toolStripMenuItem5
			// 
			this.toolStripMenuItem5.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem11,
            this.toolStripMenuItem12});
			this.toolStripMenuItem5.Name = "toolStripMenuItem5";
			this.toolStripMenuItem5.Size = new System.Drawing.Size(159, 22);
			this.toolStripMenuItem5.Text = "Spustit";
			// 
			// toolStripMenuItem11
			// 
			this.toolStripMenuItem11.Name = "toolStripMenuItem11";
			this.toolStripMenuItem11.Size = new System.Drawing.Size(150, 22);
			this.toolStripMenuItem11.Text = "Detekci QRS";
			this.toolStripMenuItem11.Click += new System.EventHandler(this.toolStripMenuItem11_Click);
			// 
			// toolStripMenuItem12
			// 
			this.toolStripMenuItem12.Name = "toolStripMenuItem12";
			this.toolStripMenuItem12.Size = new System.Drawing.Size(150, 22);
			this.toolStripMenuItem12.Text = "Detekce TWA";
			this.toolStripMenuItem12.Click += new System.EventHandler(this.toolStripMenuItem12_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(156, 6);
			// 
			// Zavřít
			// 
			this.Zavřít.Name = "Zavřít";
			this.Zavřít.Size = new System.Drawing.Size(159, 22);
			this.Zavřít.Text = "Zavřít";
			this.Zavřít.Click += new System.EventHandler(this.Zavřít_Click);
			// 
			// toolStripMenuItem4
			// 
			this.toolStripMenuItem4.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Detektor_QRS,
            this.ModSpekt,
            this.toolStripMenuItem6,
            this.toolStripSeparator2,
            this.uložNastaveníToolStripMenuItem,
            this.původníNastaveníToolStripMenuItem});
			this.toolStripMenuItem4.Name = "toolStripMenuItem4";
			this.toolStripMenuItem4.Size = new System.Drawing.Size(67, 20);
			this.toolStripMenuItem4.Text = "Nastaveni";
			// 
			// Detektor_QRS
			// 
			this.Detektor_QRS.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Filtr,
            this.toolStripMenuNastavpr});
			this.Detektor_QRS.Name = "Detektor_QRS";
			this.Detektor_QRS.Size = new System.Drawing.Size(173, 22);
			this.Detektor_QRS.Text = "Detektor QRS";
			// 
			// Filtr
			// 
			this.Filtr.Name = "Filtr";
			this.Filtr.Size = new System.Drawing.Size(186, 22);
			this.Filtr.Text = "Filtr";
			this.Filtr.Click += new System.EventHandler(this.Filtr_Click);
			// 
			// toolStripMenuNastavpr
			// 
			this.toolStripMenuNastavpr.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.prah});
			this.toolStripMenuNastavpr.Name = "toolStripMenuNastavpr";
			this.toolStripMenuNastavpr.Size = new System.Drawing.Size(186, 22);
			this.toolStripMenuNastavpr.Text = "Nastavení prahu (%)";
			// 
			// prah
			// 
			this.prah.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
			this.prah.AutoSize = false;
			this.prah.DropDownWidth = 50;
			this.prah.Items.AddRange(new object[] {
            "20",
            "25",
            "30",
            "35",
            "40",
            "45",
            "50"});
			this.prah.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
			this.prah.Name = "prah";
			this.prah.Size = new System.Drawing.Size(75, 21);
			this.prah.Sorted = true;
			this.prah.Text = "30";
			// 
			// ModSpekt
			// 
			this.ModSpekt.Checked = true;
			this.ModSpekt.CheckState = System.Windows.Forms.CheckState.Checked;
			this.ModSpekt.Name = "ModSpekt";
			this.ModSpekt.Size = new System.Drawing.Size(173, 22);
			this.ModSpekt.Text = "MSM";
			this.ModSpekt.Click += new System.EventHandler(this.ModSpekt_Click);
			// 
			// toolStripMenuItem6
			// 
			this.toolStripMenuItem6.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.idealprůb,
            this.real});
			this.toolStripMenuItem6.Name = "toolStripMenuItem6";
			this.toolStripMenuItem6.Size = new System.Drawing.Size(173, 22);
			this.toolStripMenuItem6.Text = "Simulace TWA";
			// 
			// idealprůb
			// 
			this.idealprůb.CheckOnClick = true;
			this.idealprůb.Name = "idealprůb";
			this.idealprůb.Size = new System.Drawing.Size(154, 22);
			this.idealprůb.Text = "Ideální průběh";
			this.idealprůb.Click += new System.EventHandler(this.idealprůb_Click);
			// 
			// real
			// 
			this.real.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripTrvala,
            this.toolStripPrechodna});
			this.real.Name = "real";
			this.real.Size = new System.Drawing.Size(154, 22);
			this.real.Text = "Reálný";
			// 
			// toolStripTrvala
			// 
			this.toolStripTrvala.Name = "toolStripTrvala";
			this.toolStripTrvala.Size = new System.Drawing.Size(184, 22);
			this.toolStripTrvala.Text = "Trvalá alternace";
			this.toolStripTrvala.Click += new System.EventHandler(this.toolStripTrvala_Click);
			// 
			// toolStripPrechodna
			// 
			this.toolStripPrechodna.Name = "toolStripPrechodna";
			this.toolStripPrechodna.Size = new System.Drawing.Size(184, 22);
			this.toolStripPrechodna.Text = "Přechodná alternace";
			this.toolStripPrechodna.Click += new System.EventHandler(this.toolStripPrechodna_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(170, 6);
			// 
			// uložNastaveníToolStripMenuItem
			// 
			this.uložNastaveníToolStripMenuItem.Name = "uložNastaveníToolStripMenuItem";
			this.uložNastaveníToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
			this.uložNastaveníToolStripMenuItem.Text = "Ulož nastavení";
			this.uložNastaveníToolStripMenuItem.Click += new System.EventHandler(this.uložNastaveníToolStripMenuItem_Click);
			// 
			// původníNastaveníToolStripMenuItem
			// 
			this.původníNastaveníToolStripMenuItem.Name = "původníNastaveníToolStripMenuItem";
			this.původníNastaveníToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
			this.původníNastaveníToolStripMenuItem.Text = "Původní nastavení";
			this.původníNastaveníToolStripMenuItem.Click += new System.EventHandler(this.původníNastaveníToolStripMenuItem_Click);
			// 
			// toolStripMenuItem9
			// 
			this.toolStripMenuItem9.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem10});
			this.toolStripMenuItem9.Name = "toolStripMenuItem9";
			this.toolStripMenuItem9.Size = new System.Drawing.Size(68, 20);
			this.toolStripMenuItem9.Text = "Nápověda";
			// 
			// toolStripMenuItem10
			// 
			this.toolStripMenuItem10.Name = "toolStripMenuItem10";
			this.toolStripMenuItem10.Size = new System.Drawing.Size(142, 22);
			this.toolStripMenuItem10.Text = "O programu";
			this.toolStripMenuItem10.Click += new System.EventHandler(this.toolStripMenuItem10_Click);
			// 
			// menuStrip1
			// 
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem2,
            this.toolStripMenuItem4,
            this.toolStripMenuItem9});
			this.menuStrip1.Location = new System.Drawing.Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new System.Drawing.Size(972, 24);
			this.menuStrip1.TabIndex = 0;
			this.menuStrip1.Text = "menuStrip1";
			// 
			// Konec
			// 
			this.Konec.Location = new System.Drawing.Point(9, 542);
			this.Konec.Name = "Konec";
			this.Konec.Size = new System.Drawing.Size(75, 23);
			this.Konec.TabIndex = 3;
			this.Konec.Text = "Konec";
			this.Konec.UseVisualStyleBackColor = true;
			this.Konec.Click += new System.EventHandler(this.Konec_Click);
			// 
			// výsledek
			// 
			this.výsledek.Location = new System.Drawing.Point(410, 392);
			this.výsledek.Name = "výsledek";
			this.výsledek.ReadOnly = true;
			this.výsledek.Size = new System.Drawing.Size(376, 20);
			this.výsledek.TabIndex = 4;
			this.výsledek.Visible = false;
			// 
			// filtrace2
			// 
			this.filtrace2.Enabled = false;
			this.filtrace2.Location = new System.Drawing.Point(9, 396);
			this.filtrace2.Name = "filtrace2";
			this.filtrace2.Size = new System.Drawing.Size(75, 23);
			this.filtrace2.TabIndex = 9;
			this.filtrace2.Text = "Det QRS";
			this.filtrace2.UseVisualStyleBackColor = true;
			this.filtrace2.Click += new System.EventHandler(this.filtrace2_Click);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(10, 460);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(21, 13);
			this.label1.TabIndex = 11;
			this.label1.Text = "fvz";
			this.label1.Visible = false;
			// 
			// fvz1
			// 
			this.fvz1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.fvz1.FormattingEnabled = true;
			this.fvz1.Items.AddRange(new object[] {
            "250",
            "500"});
			this.fvz1.Location = new System.Drawing.Point(9, 476);
			this.fvz1.Name = "fvz1";
			this.fvz1.Size = new System.Drawing.Size(63, 21);
			this.fvz1.TabIndex = 12;
			this.fvz1.Visible = false;
			this.fvz1.SelectedIndexChanged += new System.EventHandler(this.fvz1_SelectedIndexChanged);
			// 
			// detekceST
			// 
			this.detekceST.Enabled = false;
			this.detekceST.Location = new System.Drawing.Point(9, 425);
			this.detekceST.Name = "detekceST";
			this.detekceST.Size = new System.Drawing.Size(75, 23);
			this.detekceST.TabIndex = 14;
			this.detekceST.Text = "Det ST-T";
			this.detekceST.UseVisualStyleBackColor = true;
			this.detekceST.Click += new System.EventHandler(this.detekceST_Click);
			// 
			// panel1
			// 
			this.panel1.AccessibleRole = System.Windows.Forms.AccessibleRole.ScrollBar;
			this.panel1.AllowDrop = true;
			this.panel1.AutoScroll = true;
			this.panel1.AutoScrollMinSize = new System.Drawing.Size(390, 0);
			this.panel1.AutoSize = true;
			this.panel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.panel1.BackColor = System.Drawing.SystemColors.ControlLight;
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel1.Controls.Add(this.hScrollBar1);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 24);
			this.panel1.MaximumSize = new System.Drawing.Size(65000, 274);
			this.panel1.MinimumSize = new System.Drawing.Size(396, 350);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(972, 350);
			this.panel1.TabIndex = 15;
			this.panel1.TabStop = true;
			this.panel1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseClick);
			// 
			// hScrollBar1
			// 
			this.hScrollBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.hScrollBar1.LargeChange = 100;
			this.hScrollBar1.Location = new System.Drawing.Point(0, 329);
			this.hScrollBar1.Maximum = 1000;
			this.hScrollBar1.Name = "hScrollBar1";
			this.hScrollBar1.Size = new System.Drawing.Size(968, 17);
			this.hScrollBar1.SmallChange = 30;
			this.hScrollBar1.TabIndex = 0;
			this.hScrollBar1.Visible = false;
			this.hScrollBar1.Scroll += new System.Windows.Forms.ScrollEventHandler(this.hScrollBar1_Scroll);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(87, 461);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(34, 13);
			this.label2.TabIndex = 17;
			this.label2.Text = "Zoom";
			// 
			// zoom
			// 
			this.zoom.Location = new System.Drawing.Point(90, 477);
			this.zoom.Maximum = new decimal(new int[] {
            6,
            0,
            0,
            0});
			this.zoom.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.zoom.Name = "zoom";
			this.zoom.Size = new System.Drawing.Size(57, 20);
			this.zoom.TabIndex = 16;
			this.zoom.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.zoom.ValueChanged += new System.EventHandler(this.zoom_ValueChanged);
			// 
			// tepováfrek
			// 
			this.tepováfrek.BackColor = System.Drawing.SystemColors.Control;
			this.tepováfrek.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.tepováfrek.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.tepováfrek.Location = new System.Drawing.Point(285, 429);
			this.tepováfrek.Name = "tepováfrek";
			this.tepováfrek.ReadOnly = true;
			this.tepováfrek.Size = new System.Drawing.Size(308, 59);
			this.tepováfrek.TabIndex = 18;
			this.tepováfrek.Text = "";
			// 
			// ikony
			// 
			this.ikony.Location = new System.Drawing.Point(239, 429);
			this.ikony.Name = "ikony";
			this.ikony.Size = new System.Drawing.Size(40, 52);
			this.ikony.TabIndex = 19;
			// 
			// rucne
			// 
			this.rucne.Location = new System.Drawing.Point(90, 425);
			this.rucne.Name = "rucne";
			this.rucne.Size = new System.Drawing.Size(75, 23);
			this.rucne.TabIndex = 20;
			this.rucne.Text = "Ručně";
			this.toolTip1.SetToolTip(this.rucne, "Pokud chcete provádět detekci vlny T, od vámi zvoleného místa\nklikněte zde a nás" +
        "ledně klikněte na místo odkud chcete provádět\ndetekci vlny T a následně proved" +
        "ěte detekci");
			this.rucne.UseVisualStyleBackColor = true;
			this.rucne.Visible = false;
			this.rucne.Click += new System.EventHandler(this.rucne_Click);
			// 
			// toolTip1
			// 
			this.toolTip1.AutomaticDelay = 100;
			this.toolTip1.AutoPopDelay = 10000;
			this.toolTip1.InitialDelay = 100;
			this.toolTip1.IsBalloon = true;
			this.toolTip1.ReshowDelay = 200;
			this.toolTip1.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
			// 
			// kladna
			// 
			this.kladna.AutoCheck = false;
			this.kladna.AutoSize = true;
			this.kladna.Enabled = false;
			this.kladna.Location = new System.Drawing.Point(90, 399);
			this.kladna.Name = "kladna";
			this.kladna.Size = new System.Drawing.Size(77, 17);
			this.kladna.TabIndex = 22;
			this.kladna.TabStop = true;
			this.kladna.Text = "Pozitivní R";
			this.toolTip1.SetToolTip(this.kladna, "Pro zlepšení detekce QRS zadejte polaritu vlny R");
			this.kladna.UseVisualStyleBackColor = true;
			this.kladna.Click += new System.EventHandler(this.kladna_Click);
			// 
			// zaporna
			// 
			this.zaporna.AutoCheck = false;
			this.zaporna.AutoSize = true;
			this.zaporna.Enabled = false;
			this.zaporna.Location = new System.Drawing.Point(173, 399);
			this.zaporna.Name = "zaporna";
			this.zaporna.Size = new System.Drawing.Size(83, 17);
			this.zaporna.TabIndex = 21;
			this.zaporna.TabStop = true;
			this.zaporna.Tag = "";
			this.zaporna.Text = "Negativní R";
			this.zaporna.UseVisualStyleBackColor = true;
			this.zaporna.Click += new System.EventHandler(this.zaporna_Click);
			// 
			// spektral
			// 
			this.spektral.Location = new System.Drawing.Point(90, 422);
			this.spektral.Name = "spektral";
			this.spektral.Size = new System.Drawing.Size(75, 36);
			this.spektral.TabIndex = 23;
			this.spektral.Text = "Detekce TWA";
			this.spektral.UseVisualStyleBackColor = true;
			this.spektral.Visible = false;
			this.spektral.Click += new System.EventHandler(this.spektral_Click);
			// 
			// trackBar1
			// 
			this.trackBar1.AutoSize = false;
			this.trackBar1.Cursor = System.Windows.Forms.Cursors.Default;
			this.trackBar1.LargeChange = 1;
			this.trackBar1.Location = new System.Drawing.Point(285, 509);
			this.trackBar1.Maximum = 16;
			this.trackBar1.Minimum = 4;
			this.trackBar1.Name = "trackBar1";
			this.trackBar1.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.trackBar1.RightToLeftLayout = true;
			this.trackBar1.Size = new System.Drawing.Size(242, 30);
			this.trackBar1.TabIndex = 1;
			this.trackBar1.Value = 4;
			this.trackBar1.Visible = false;
			this.trackBar1.Scroll += new System.EventHandler(this.trackBar1_Scroll);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(292, 493);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(61, 13);
			this.label3.TabIndex = 26;
			this.label3.Text = "Volba okna";
			this.label3.Visible = false;
			// 
			// buttonOk
			// 
			this.buttonOk.Location = new System.Drawing.Point(9, 476);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Size = new System.Drawing.Size(75, 23);
			this.buttonOk.TabIndex = 27;
			this.buttonOk.Text = "Ok";
			this.buttonOk.UseVisualStyleBackColor = true;
			this.buttonOk.Visible = false;
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// pocatek1
			// 
			this.pocatek1.Location = new System.Drawing.Point(102, 519);
			this.pocatek1.Maximum = new decimal(new int[] {
            119,
            0,
            0,
            0});
			this.pocatek1.Name = "pocatek1";
			this.pocatek1.Size = new System.Drawing.Size(45, 20);
			this.pocatek1.TabIndex = 28;
			this.pocatek1.Visible = false;
			this.pocatek1.ValueChanged += new System.EventHandler(this.pocatek1_ValueChanged);
			// 
			// pocatek2
			// 
			this.pocatek2.Location = new System.Drawing.Point(102, 545);
			this.pocatek2.Maximum = new decimal(new int[] {
            119,
            0,
            0,
            0});
			this.pocatek2.Name = "pocatek2";
			this.pocatek2.Size = new System.Drawing.Size(45, 20);
			this.pocatek2.TabIndex = 29;
			this.pocatek2.Visible = false;
			this.pocatek2.ValueChanged += new System.EventHandler(this.pocatek2_ValueChanged);
			// 
			// delka2
			// 
			this.delka2.Location = new System.Drawing.Point(192, 545);
			this.delka2.Minimum = new decimal(new int[] {
            8,
            0,
            0,
            0});
			this.delka2.Name = "delka2";
			this.delka2.Size = new System.Drawing.Size(45, 20);
			this.delka2.TabIndex = 32;
			this.delka2.Value = new decimal(new int[] {
            8,
            0,
            0,
            0});
			this.delka2.Visible = false;
			this.delka2.ValueChanged += new System.EventHandler(this.delka2_ValueChanged);
			// 
			// delka1
			// 
			this.delka1.Location = new System.Drawing.Point(192, 519);
			this.delka1.Maximum = new decimal(new int[] {
            130,
            0,
            0,
            0});
			this.delka1.Minimum = new decimal(new int[] {
            8,
            0,
            0,
            0});
			this.delka1.Name = "delka1";
			this.delka1.Size = new System.Drawing.Size(45, 20);
			this.delka1.TabIndex = 31;
			this.delka1.Value = new decimal(new int[] {
            8,
            0,
            0,
            0});
			this.delka1.Visible = false;
			this.delka1.ValueChanged += new System.EventHandler(this.delka1_ValueChanged);
			// 
			// labelpocalt
			// 
			this.labelpocalt.AutoSize = true;
			this.labelpocalt.Location = new System.Drawing.Point(89, 502);
			this.labelpocalt.Name = "labelpocalt";
			this.labelpocalt.Size = new System.Drawing.Size(92, 13);
			this.labelpocalt.TabIndex = 35;
			this.labelpocalt.Text = "Počátek alternací";
			this.labelpocalt.Visible = false;
			// 
			// labelDelkaalt
			// 
			this.labelDelkaalt.AutoSize = true;
			this.labelDelkaalt.Location = new System.Drawing.Point(189, 502);
			this.labelDelkaalt.Name = "labelDelkaalt";
			this.labelDelkaalt.Size = new System.Drawing.Size(78, 13);
			this.labelDelkaalt.TabIndex = 36;
			this.labelDelkaalt.Text = "Délka alternaci";
			this.labelDelkaalt.Visible = false;
			// 
			// buttonDetail
			// 
			this.buttonDetail.Location = new System.Drawing.Point(171, 425);
			this.buttonDetail.Name = "buttonDetail";
			this.buttonDetail.Size = new System.Drawing.Size(50, 23);
			this.buttonDetail.TabIndex = 37;
			this.buttonDetail.Text = "Detail";
			this.buttonDetail.UseVisualStyleBackColor = true;
			this.buttonDetail.Visible = false;
			this.buttonDetail.Click += new System.EventHandler(this.buttonDetail_Click);
			// 
			// buttonZpet
			// 
			this.buttonZpet.Location = new System.Drawing.Point(171, 425);
			this.buttonZpet.Name = "buttonZpet";
			this.buttonZpet.Size = new System.Drawing.Size(50, 23);
			this.buttonZpet.TabIndex = 38;
			this.buttonZpet.Text = "Zpět";
			this.buttonZpet.UseVisualStyleBackColor = true;
			this.buttonZpet.Visible = false;
			this.buttonZpet.Click += new System.EventHandler(this.buttonZpet_Click);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(291, 541);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(13, 13);
			this.label4.TabIndex = 39;
			this.label4.Text = "8";
			this.label4.Visible = false;
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(361, 542);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(19, 13);
			this.label5.TabIndex = 40;
			this.label5.Text = "16";
			this.label5.Visible = false;
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(432, 542);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(19, 13);
			this.label6.TabIndex = 41;
			this.label6.Text = "24";
			this.label6.Visible = false;
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(504, 541);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(19, 13);
			this.label7.TabIndex = 40;
			this.label7.Text = "32";
			this.label7.Visible = false;
			// 
			// richUdajeZhlavicky
			// 
			this.richUdajeZhlavicky.BackColor = System.Drawing.SystemColors.Control;
			this.richUdajeZhlavicky.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.richUdajeZhlavicky.Location = new System.Drawing.Point(599, 425);
			this.richUdajeZhlavicky.Name = "richUdajeZhlavicky";
			this.richUdajeZhlavicky.ReadOnly = true;
			this.richUdajeZhlavicky.Size = new System.Drawing.Size(281, 140);
			this.richUdajeZhlavicky.TabIndex = 43;
			this.richUdajeZhlavicky.Text = "";
			// 
			// DetekceTWA
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(972, 577);
			this.Controls.Add(this.richUdajeZhlavicky);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.buttonZpet);
			this.Controls.Add(this.buttonDetail);
			this.Controls.Add(this.labelDelkaalt);
			this.Controls.Add(this.labelpocalt);
			this.Controls.Add(this.delka2);
			this.Controls.Add(this.delka1);
			this.Controls.Add(this.pocatek2);
			this.Controls.Add(this.pocatek1);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.trackBar1);
			this.Controls.Add(this.spektral);
			this.Controls.Add(this.kladna);
			this.Controls.Add(this.zaporna);
			this.Controls.Add(this.rucne);
			this.Controls.Add(this.ikony);
			this.Controls.Add(this.tepováfrek);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.zoom);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.detekceST);
			this.Controls.Add(this.fvz1);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.výsledek);
			this.Controls.Add(this.Konec);
			this.Controls.Add(this.menuStrip1);
			this.Controls.Add(this.filtrace2);
			this.Cursor = System.Windows.Forms.Cursors.Default;
			this.MainMenuStrip = this.menuStrip1;
			this.MinimumSize = new System.Drawing.Size(980, 611);
			this.Name = "DetekceTWA";
			this.RightToLeftLayout = true;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Tag = "";
			this.Text = "Detekce TWA";
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.DetekceTWA_Paint);
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.zoom)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBar1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pocatek1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pocatek2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.delka2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.delka1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region menu
		/// <summary>
		/// Both close commands ask for confirmation before closing the form.
		/// </summary>
		private void Zavřít_Click(object sender, System.EventArgs e)
		{
			DialogResult odeslat = MessageBox.Show("Opravdu si přejete zavřít?", "Dotaz", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			if (odeslat == DialogResult.Yes)
				this.Close();
		}
		private void Konec_Click(object sender, System.EventArgs e)
		{
			DialogResult odeslat = MessageBox.Show("Opravdu si přejete zavřít?", "Dotaz", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			if (odeslat == DialogResult.Yes)
				this.Close();
		}
		
		private void toolStripMenuItem10_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.MessageBox.Show("Tento program je vytvořen v rámci diplomové práce,\nmá sloužit k detekci alternací vlny T v signálu EKG\npomocí spektrální metody", "O programu",System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Information);
		}
		private void Otevřít_Click(object sender, System.EventArgs e)
		{
			ikona = false;
			otevřít();
		}
		/// <summary>
		/// Menu "Otevřít" goes straight to the shared open routine.
		/// </summary>
		private void toolStripMenuItem1_Click(object sender, System.EventArgs e)
		{
			otevřít();
		}
		/// <summary>
		/// Asks for a .txt signal or a .tws result, resets the whole UI to its initial state and
		/// loads the chosen file; any exception while loading ends in one error message box.
		/// </summary>
		private void otevřít()
		{
			OpenFileDialog od = new OpenFileDialog();
			od.Filter = "All files (*.txt);(*.tws)|*.txt;*.tws|textové soubory(*.txt)|*.txt|Twa Save Files(*.tws)|*.tws";
            
			if (od.ShowDialog(this) != DialogResult.OK)
				return;

			try
			{
				// Every flag and control touched by earlier analyses is reset here, so a new file
				// never shows results of the previous one.
				twsfile = false;
				ikona = false;
				ModSpekt.Enabled = true;
				idealprůb.Enabled = true;
				toolStripTrvala.Enabled = true;
				toolStripPrechodna.Enabled = true;
				toolStripMenuItem5.Enabled = true;
				rucne.Visible = false;
				spektral.Visible = false;
				spektral.Enabled = true;
				trackBar1.Visible = false;
				label3.Visible = false;
				label4.Visible = false;
				label5.Visible = false;
				label6.Visible = false;
				label7.Visible = false;
				kladna.Checked = false;
				zaporna.Checked = false;
				zoom.Visible = true;
				label2.Visible = true;
				buttonDetail.Visible = false;
				buttonZpet.Visible = false;
				spektrum = false;
				počet = 0;

				nazevsouboru = od.SafeFileName;
				výsledek.Text = od.FileName;
				string hdr = "hdr";
				// Header path example: "C:\d\rec1.txt" has its last three characters "txt"
				// replaced, giving "C:\d\rec1.hdr".
				int delka = od.FileName.Length - 3;
				tepováfrek.Text = "";
				cestakhlavicce = od.FileName.Remove(delka);
				nazevsouboru = nazevsouboru.Replace(".txt", "");
				cestakhlavicce = cestakhlavicce.Insert(delka, hdr);
				nazevsouboru = nazevsouboru.Replace(".tws", "");
				// Removing the base name from the file name leaves only its extension, e.g.
				// "rec1.tws" becomes ".tws".
				string tws = od.SafeFileName;
				tws = tws.Replace(nazevsouboru, "");
	
				// A .tws file holds finished results, so analysis menus and controls are disabled
				// and the stored spectrum is shown instead.
				if (tws == ".tws")
				{
					ModSpekt.Enabled = false;	
					ModSpekt.Checked = false;
					idealprůb.Enabled = false;
					idealprůb.Checked = false;
					toolStripTrvala.Enabled = false;
					toolStripTrvala.Checked = false;
					toolStripPrechodna.Enabled = false;
					toolStripPrechodna.Checked = false;
					toolStripMenuItem5.Enabled = false;

					zoom.Visible = false;
					label2.Visible = false;
					kladna.Enabled = false;
					zaporna.Enabled = false;
					
					// Reads the header before col is cleared so the file name and patient data
					// appear, then again after the result is drawn.
					NačteníHlavičky();
			
					col.Clear();
					prepochodnota.Clear();
					hScrollBar1.Visible = false;
					filtrace2.Enabled = false;
					spektral.Visible = true;
					spektral.Enabled = false;
					detekceST.Visible = true;
					graf = false;
					buttonOk.Visible = false;
					Načtenítws();
					Otevrenitws();
					NačteníHlavičky();
					return;
		
				}
				
				// Text signal path: read and plot the samples, then read the header.
				NačteníSouboru();
			
				// odmaz shows the sampling-rate chooser itself when no header was read.
				odmaz();
				filtrace2.Enabled = true;
				uložitVýsledekToolStripMenuItem.Enabled = false;
				// With a header the method returns here, so the file-name-only text below appears
				// only when no header exists.
				if (hlav.Count == 0)
				{
					label1.Visible = true;
					fvz1.Visible = true;
					richUdajeZhlavicky.Text = "";
				}
				else return;
				richUdajeZhlavicky.Text = " Název souboru:  " + nazevsouboru +"\n";
				
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, "Chyba při otvírání souboru " + nazevsouboru + " protože '" +
				ex.Message + " (" + ex.GetType().Name + ")'.", "Open...", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

		}
		/// <summary>
		/// Signal first, header second; Přečti draws the signal before the sampling rate from the
		/// header is known.
		/// </summary>
		private void NačteníSouboru()
		{
			Přečti();
			NačteníHlavičky();
		}
		/// <summary>
		/// Fills hlav from the .hdr file line by line and writes the recognised fields into the
		/// info box; each field has its own try so one bad line does not hide the others.
		/// </summary>
		private void NačteníHlavičky()
		{
			try
			{
				// The info box is reset first, so a missing header still leaves the file name
				// shown.
				hlav.Clear();
				richUdajeZhlavicky.Text =  " Název souboru:  " + nazevsouboru + "\n";
				if (!System.IO.File.Exists(cestakhlavicce))
					return;

				System.IO.FileStream fs = new FileStream(cestakhlavicce, FileMode.Open);

				System.IO.StreamReader reader = new System.IO.StreamReader(fs);

				string radek;

				radek = reader.ReadLine();
				while (radek != null)
				{
					hlav.Add(radek);

					radek = reader.ReadLine();
				}
				try
				{
					int cas = Convert.ToInt32(hlav[0]);
					if (cas == 500 || cas == 250)
					{
						fvz1.Text = hlav[0];
						label1.Visible = false;
						fvz1.Visible = false;
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show(this, "Chyba při otvírání souboru " + nazevsouboru + ".hdr v řádku 1, protože '" +
					ex.Message + " (" + ex.GetType().Name + ")'." + "Zapište zde vzorkovací frekvenci ve tvaru (např. 500).", "Open...", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}

				if (hlav.Count > 1)
					if (hlav[1] != "")
					{
						richUdajeZhlavicky.Text += " Číslo svodu:  " + hlav[1] + "\n";
					}

				if (hlav.Count > 3)
				{
					richUdajeZhlavicky.Text += "\n Jméno:  " + hlav[3] + "\n";
				}

				try
				{
					if (hlav.Count > 2)
					{
						if (hlav[2] == "F")
						{
							richUdajeZhlavicky.Text += " Pohlaví:  " + hlav[2] + "  (žena)\n";
						}

						if (hlav[2] == "M")
						{
							richUdajeZhlavicky.Text += " Pohlaví:  " + hlav[2] + "  (muž)\n";
						}
					
					}


				}

				catch (Exception ex)
				{
					MessageBox.Show(this, "Chyba při otvírání souboru " + nazevsouboru + ".hdr v řádku 3, protože '" +
					ex.Message + " (" + ex.GetType().Name + ")'." + " Zapište zde F nebo M podle pohlavi, popřípadě nechte řádek prázdný.", "Open...", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				try
				{
					if (hlav.Count > 4)
					{

						if (hlav[4] == "")
						{
							fs.Close();
							return;
						}
						DateTime d = DateTime.Today;
						int rokdnesni = d.Year;
						int vek = rokdnesni - Convert.ToInt32(hlav[4]);

						richUdajeZhlavicky.Text += " Ročník  (věk):  " + hlav[4] + " (" + vek + ")\n";
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show(this, "Chyba při otvírání souboru " + nazevsouboru + ".hdr v řádku 5, protože '" +
					ex.Message + " (" + ex.GetType().Name + ")'." + "Zapište zde rok (např. 1945), popřípadě nechte řádek prázdný.", "Open...", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				if(hlav.Count > 0 )richUdajeZhlavicky.Text += "\n Vzorkovací frekvence:  " + hlav[0] + "Hz";

				fs.Close();
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, "Chyba při otvírání souboru " + nazevsouboru + ".hdr protože '" +
				ex.Message + " (" + ex.GetType().Name + ")'.", "Open...", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

		}
		/// <summary>
		/// Parses every line of the data file as a float into col, then resets the stage flags,
		/// scales and draws the raw signal and enables the R polarity choice.
		/// </summary>
		public Collection<float> Přečti()
		{

			// Opened outside the try, so a missing file throws straight to otevřít's handler.
			System.IO.FileStream fs = new FileStream(výsledek.Text, FileMode.Open);
			col.Clear();


			try
			{
				System.IO.StreamReader reader = new System.IO.StreamReader(fs);

				string radek;

				radek = reader.ReadLine();
				tepováfrek.Text = "";

				while (radek != null)
				{
					// float.Parse follows the current culture, so the decimal separator in the
					// file must match it; a bad line throws and the finally still closes the file.
					col.Add(float.Parse(radek));

					radek = reader.ReadLine();
				}

			}
			finally
			{
				fs.Close();
			}

			detekceQRS1 = false;
			detekceST1 = false;
			// přepočet must run before drawing, since kresleni draws prepochodnota rather than
			// col.
			přepočet();
			graf = true;
			
			kladna.Enabled = true;
			zaporna.Enabled = true;
			Refresh();
			kresleni();
		
			return col;
		}
		/// <summary>
		/// Reads the .tws file as consecutive doubles into kotevr until any exception ends the
		/// loop, normally end of stream.
		/// </summary>
		private void Načtenítws()
		{
			System.IO.FileStream fs = new FileStream(výsledek.Text, FileMode.Open);
			try
			{
				BinaryReader _BinaryReader = new BinaryReader(fs);
				// Zde se načítají zatím bez formátu,protože program dole nezačíná od 0	
				int i = 0;
				while (true)
				{
					kotevr[i] = _BinaryReader.ReadDouble();
					i++;
				}
			}
			catch
			{
				fs.Close();
			}
		}
		/// <summary>
		/// QRS stage: FFT of the raw signal, band-pass between the saved edges (default 12 to 26
		/// Hz), inverse FFT, optional polarity clipping and squaring, then peak search in detekce.
		/// </summary>
		private void detekceQRS()
		{
			#region error hlaska
			// Without a sampling rate nothing is computed; the text set here is what
			// fvz1_SelectedIndexChanged checks to retry detection.
			if (fvz1.Text == "")
			{
				ikona = true;
				iko = SystemIcons.Warning;
				kresleni();
				tepováfrek.Text ="";
				
				if (výsledek.Text == "")
				{
					tepováfrek.Text += "Není zadaná žádná cesta!\n";	
									
				}
				tepováfrek.Text += "Není zadaná vzorkovací frekvence!";
			}
			#endregion
			#region qrs
			else
			{
				// fvz is taken from the chooser each time, so changing the chooser and re-running
				// uses the new rate.
				fvz = float.Parse(fvz1.Text);
				if (výsledek.Text == "")
				{
					ikona = true;
					iko = SystemIcons.Warning;
					kresleni();
					tepováfrek.Text = "Není zadaná žádná cesta!";
				}
				else
				{

					detekceQRS1 = true;
					detekceST.Enabled = true;
					// All per-detection collections are cleared so a repeated run starts clean;
					// poleValt2 is replaced as well.
					xkrealna.Clear();
					pozicenem.Clear();
					xkimag.Clear();
					xnrealna.Clear();
					poleValt2 = new double[22, 256];

					// Works on a copy of col; the spectrum computed from it stays in
					// xkrealna/xkimag for later filtering.
					Collection<float> pom = new Collection<float>();
					
					int i = 0;
					for (; i < col.Count; i++)
					{
						pom.Add(col[i]);
					}
					umocni.Clear();
					filtr.Clear();
					
					pozice2.Clear();

					tepováfrekvence = 0;

					// After FFT, filtr is empty again because InitFFTW clears it, ready for
					// filtrace to refill.
					FFT(pom);
					

					// Band edges are re-read from save.dta each run so values stored by the filter
					// dialog take effect; zero or a missing file gives 12 and 26 Hz.
					if (System.IO.File.Exists(jmeno))
					{
						System.IO.FileStream fs1 = new FileStream(jmeno, FileMode.Open);
						BinaryReader _BinaryReader = new BinaryReader(fs1);
						try
						{
							// Zde se načítají zatím bez formátu,protože program dole nezačíná od 0	
							i = 0;
							while (true)
							{

								save[i] = _BinaryReader.ReadInt32();

								i++;


							}
						}
						catch (EndOfStreamException)
						{
							_BinaryReader.Close();
						}
						if(save[0] > 0)dolnikmitočet = save[0];else dolnikmitočet = 12; 
						if(save[1] > 0)horníkmitočet = save[1]; else  horníkmitočet = 26;
					}
					else{  dolnikmitočet = 12; horníkmitočet = 26; }

					// Masks the spectrum of pom to the band; filtr then holds 2 * pom.Count
					// floats.
					filtrace(pom.Count);
					// filtr holds interleaved pairs, so half its count is the number of complex
					// points.
					IFFT(filtr.Count / 2);
					// Squares the filtered signal and runs detekce, which fills pozicenem.
					umocnění();
					// Manual start mode is switched off after every new detection.
					bod = false;
					rucne.Text = (bod) ? "Automaticky" : "Ručně";
					rucne.Visible = true;
				}
			}
			#endregion
		}
		
		/// <summary>
		/// Builds a band-pass spectrum in filtr from xkrealna/xkimag: bins inside [lower, upper] Hz
		/// and their mirror bins near fvz keep their values, all others become zero, and the result
		/// is interleaved as real, imaginary pairs.
		/// </summary>
		private void filtrace(int delka)
		{
			filtr.Clear();
			// Bin width in Hz; e.g. 250 Hz over 5000 samples gives 0.05 Hz, so 12 Hz is bin 240
			// and 26 Hz bin 520.
			float Hz = fvz / delka;
			float dolniBin = dolnikmitočet / Hz;
			float horniBin = horníkmitočet / Hz;

			// The mirror band fvz - upper .. fvz - lower (224..238 Hz in that example, bins
			// 4480..4760) is kept too, so the spectrum stays conjugate-symmetric and the inverse
			// transform stays real.
			float dolniZrcadlo = fvz - dolnikmitočet;
			float horniZrcadlo = fvz - horníkmitočet;

			float horniZrcadloBin = horniZrcadlo / Hz;
			float dolniZrcadloBin = dolniZrcadlo / Hz;
			float[] xkrealnaPasmo = new float[delka];
			float[] xkimagPasmo = new float[delka];

			

			int i = 0;
			while (i < delka)
			{

				// The strict comparisons with a one-bin margin keep bins 240..520 inclusive for
				// the edges in the example.
				if (dolniBin - 1 < i && horniBin + 1 > i)
				{

					xkrealnaPasmo[i] = xkrealna[i];
					xkimagPasmo[i] = xkimag[i];

				}
				if (horniZrcadloBin - 1 < i && dolniZrcadloBin + 1 > i)
				{
					xkrealnaPasmo[i] = xkrealna[i];
					xkimagPasmo[i] = xkimag[i];


				}
				i++;
			}
			// Interleaving matches the layout InitFFTW copies into the FFTW input array.
			for (i = 0; i < xkrealnaPasmo.Length; i++)
			{

				filtr.Add(xkrealnaPasmo[i]);
				filtr.Add(xkimagPasmo[i]);
					
			}

		}
		
		/// <summary>
		/// Copies the filtered signal, zeroes samples of the unwanted polarity when a polarity is
		/// chosen, squares every sample into umocni and starts peak detection.
		/// </summary>
		private void umocnění()
		{
			int i = 0;
			float vysl = 0;
            float[] cokam = new float[xnrealna.Count];
            for(int j = 0;j < xnrealna.Count;j++)
            {
                cokam[j] = xnrealna[j];
            }
            // With positive R chosen, negative samples are zeroed so squaring cannot turn deep S
            // waves into peaks; negative R does the mirror.
            if (kladna.Checked)
            {
                for (int j = 0; j < xnrealna.Count; j++) 
                { 
                    if(xnrealna[j] < 0)cokam[j] = 0;
                }
            }
            if (zaporna.Checked)
            {
                for (int j = 0; j < xnrealna.Count; j++)
                {
                    if (xnrealna[j] > 0) cokam[j] = 0;
                }
            }

			while (i < xnrealna.Count)
			{
				vysl = cokam[i] * cokam[i];
				umocni.Add(vysl);
				i++;
			}
			i = 0;
			tepováfrek.Text = "";
			// detekce relies on umocni being filled in this call, since it is empty after a
			// previous completed detection.
			detekce();
		}
		

		/// <summary>
		/// Finds R peaks in umocni with an adaptive threshold in 0.2 s windows, merges close peaks,
		/// high-pass filters col by heart rate, then rejects peaks by amplitude and sign against
		/// the median and calls itself until nothing is rejected.
		/// </summary>
		private void detekce()
		{
			int i = 0;

			Collection<float> prum = new Collection<float>();
			Collection<int> pozice = new Collection<int>();
			prum.Clear();
			pozice.Clear();
			pozicenem.Clear();

			int d = umocni.Count;
			// The initial reference is the largest squared value in the first 2500 samples (10 s
			// at 250 Hz), so the signal must have at least that many.
			float max = umocni[0];

			while (i < 2500)
			{
				if (max < umocni[i])
				{
					max = umocni[i];
				}
				i++;
			}

			i = 0;

			// Window of fvz / 5 samples, 50 at 250 Hz, i.e. 0.2 s; okno2 is how many whole windows
			// fit.
			int okno = (int)fvz / 5;
			float pommax = 0;
			int pommaxpozice = 0;
			int tepovaodkontrola = 0;
			int okno2 = d / okno;



            // Any threshold outside the list falls back to 30 %.
            if (prah.Text == "20" || prah.Text == "25" || prah.Text == "30" || prah.Text == "35" || prah.Text == "40" || prah.Text == "45" || prah.Text == "50")
            {

            }
            else prah.Text = "30";
		    double percenta = 0.01 * System.Convert.ToDouble(prah.Text);

			// okno is the end of the current window and grows by fvz / 5 after each; when the
			// window counter reaches okno2 it stops growing, i equals it and the loop ends, e.g.
			// 5000 samples give 100 windows.
			while (i < okno)  // třeba 200
			{
				if (pommax < umocni[i])
				{
					if (umocni[i] > percenta * max)
					{
						pommax = umocni[i];
						pommaxpozice = i;
					}
				}

				i++;
				if (i == okno)
				{
					// The window's largest value above the threshold is recorded; pommax is either
					// 0 or above the threshold here because it is only set when that holds.
					if (pommax > percenta * max)
					{
						prum.Add(pommax);
						pozice.Add(pommaxpozice);
						// The reference becomes the last accepted peak, so the threshold follows
						// changing amplitude.
						max = pommax;
						pommax = 0;
					}

					tepovaodkontrola++;
					if (okno2 != tepovaodkontrola)
					{
						okno = (int)fvz / 5 + i;
					}
				}
			}
			i = 0;
			// Peaks closer than 6 * fvz / 25 samples (60 at 250 Hz, 0.24 s) are merged by keeping
			// the larger; stepping i back re-checks the same index against its new neighbour.
			while (i + 1 < prum.Count)
			{
				if (pozice[i + 1] - pozice[i] < 6 * (int)fvz / 25)
				{
					if (prum[i] < prum[i + 1])
					{
						prum.RemoveAt(i);
						pozice.RemoveAt(i);
						i = i - 1;
					}
					else
					{
						prum.RemoveAt(i + 1);
						pozice.RemoveAt(i + 1);
						i = i - 1;
					}
				}
				i++;
			}
			// A peak within the first 30 samples is dropped; this needs at least one peak to have
			// been found.
			if (pozice[0] < 30)
			{
				pozice.RemoveAt(0);
				prum.RemoveAt(0);
			}

			i = 0;
			vypocetTF(pozice);
			// New high-pass edge at half the heart rate in Hz (72 bpm gives 0.6 Hz) and low-pass
			// at Nyquist, then odstrss filters the original spectrum with them.
			dolnikmitočet = 0.5f * tepováfrekvence / 60;
			horníkmitočet = (int)fvz / 2;
			odstrss();
			int j = 0;
			// col is replaced by the baseline-filtered signal here; every later stage and the next
			// recursive pass use this version.
			for (; j < xnrealna.Count; j++)
			{
				col[j] = xnrealna[j];
			}
			// Peak values are now read from the filtered signal, with their signs, not from the
			// squared one.
			while (i < prum.Count)
			{ 
				prum[i] = col[pozice[i]];
				pozicenem.Add(pozice[i]);
				i++;
			}
			bool opakování = false;
			// median empties the collection it receives, so it gets a copy.
			Collection<float> serazeni = new Collection<float>();
			j = 0;
			for (; j < prum.Count; j++)
			{
				serazeni.Add(prum[j]);
			}
			max = median(serazeni);
			j = 0;
			for (; j < prum.Count; j++)
			{
				// Peaks below threshold percent of the median's size or above three times it are
				// rejected; zeroing six squared samples around each (index - 2 to + 3) stops the
				// next pass from finding it again.
				if (Math.Abs(prum[j]) < Math.Abs(percenta * max)|| Math.Abs(prum[j]) > Math.Abs(3 * max))
				{
					prum.RemoveAt(j);
					int k = 0;
					for (; k < 6; k++)
					{
                        
						if (pozice[j] - 2 + k < umocni.Count) umocni[pozice[j] - 2 + k] = 0;
					}

					pozice.RemoveAt(j);
					pozicenem.RemoveAt(j);
					j--;
					opakování = true;
				}
				if (j > -1)
				{
					// A peak whose sign differs from the median's is rejected the same way.
					if (prum[j] < 0 && max > 0 || prum[j] > 0 && max < 0)
					{
						prum.RemoveAt(j);
						int k = 0;
						for (; k < 6; k++)
						{
							if (pozice[j] - 2 + k < umocni.Count) umocni[pozice[j] - 2 + k] = 0;

						}
						pozice.RemoveAt(j);
						pozicenem.RemoveAt(j);
						j--;
						opakování = true;
					}
				}
			}

			i = 0;
			vypocetTF(pozice);
			// Each interior peak moves up to two samples left or right to the largest absolute
			// value, so positions land on the true extreme of the filtered signal.
			j = 1;
			for (; j < prum.Count - 1; j++)
			{
				if (Math.Abs(prum[j]) < Math.Abs(col[pozice[j] - 1]))
				{
					if (Math.Abs(prum[j]) < Math.Abs(col[pozice[j] - 2]))
					{
						prum[j] = col[pozice[j] - 2];
						pozicenem[j] = pozicenem[j] - 2;
						pozice[j] = pozice[j] - 2;
					}
					else
					{
						prum[j] = col[pozice[j] - 1];
						pozicenem[j] = pozicenem[j] - 1;
						pozice[j] = pozice[j] - 1;
					}

				}
				if (Math.Abs(prum[j]) < Math.Abs(col[pozice[j] + 1]))
				{
					if (Math.Abs(prum[j]) < Math.Abs(col[pozice[j] + 2]))
					{
						prum[j] = col[pozice[j] + 2];
						pozicenem[j] = pozicenem[j] + 2;
						pozice[j] = pozice[j] + 2;
					}
					else
					{
						prum[j] = col[pozice[j] + 1];
						pozicenem[j] = pozicenem[j] + 1;
						pozice[j] = pozice[j] + 1;
					}

				}
			}
			i = 0;

			// Any rejection repeats the whole detection on the edited umocni; only a clean pass
			// finalises the list.
			if (opakování)
			{
				detekce();
			}
			else
			{
				vypocetTF(pozice);

				// The final list is saved in pozicepuvod and umocni is cleared, so the next
				// detection starts from a fresh square.
				pozicepuvod.Clear();
				j = 0;
				for (; j < pozicenem.Count; j++)
				{
					pozicepuvod.Add(pozicenem[j]);
				}
				umocni.Clear();
			}
		}

		/// <summary>
		/// Heart rate from the mean distance between consecutive peaks, using the first 60
		/// intervals when more exist; e.g. a mean of 200 samples at 250 Hz is 0.8 s, giving 75 bpm.
		/// </summary>
		private void vypocetTF(Collection<int> pozice)
		{
			int i = 0;
			tepováfrekvence = 0;
			if (pozice.Count > 60)
			{
				while (i < 60)
				{
					tepováfrekvence = tepováfrekvence + pozice[i + 1] - pozice[i];
					i++;
				}
				tepováfrekvence = tepováfrekvence / i;
				tepováfrekvence = (fvz / tepováfrekvence) * 60;
				tepováfrekvence = (int)tepováfrekvence;
			}
			else
			{
				i = 0;
				while (i + 1 < pozice.Count)
				{
					tepováfrekvence = tepováfrekvence + pozice[i + 1] - pozice[i];


					i++;
				}
				tepováfrekvence = tepováfrekvence / i;
				tepováfrekvence = (fvz / tepováfrekvence) * 60;
				tepováfrekvence = (int)tepováfrekvence;
			}
			i = 0;
			ikona = true;
			iko = SystemIcons.Information;
			// The status text reports the peak count and rate and the icon switches to
			// information.
			tepováfrek.Text = "Počet detekovaných QRS je: " + pozice.Count + "\nTepová frekvence je: " + tepováfrekvence + " tepů za min";

		}
		/// <summary>
		/// Filters col's original spectrum with the current band edges over the whole length and
		/// inverse transforms it into xnrealna.
		/// </summary>
		private void odstrss()
		{


			poziceST.Clear();
			pozice2.Clear();
			filtrace(col.Count);
			IFFT(col.Count);
			signal128.Clear();
		}
		private void filtrace2_Click(object sender, System.EventArgs e)
		{
			startQRS();

					
		}
		private void toolStripMenuItem11_Click(object sender, System.EventArgs e)
		{
			startQRS();
		}
		/// <summary>
		/// Runs QRS detection from the menu or the button, resets controls to the signal view and
		/// redraws.
		/// </summary>
		public void startQRS()
		{
			

			odmaz();
			bod = false;
			ikona = false;
			detekceQRS();
			detekceST1 = false;
			zoom.Visible = true;
			label2.Visible = true;
			if (hlav.Count == 0)
			{
				label1.Visible = true;
				fvz1.Visible = true;
			}

			spektral.Visible = false;
			spektral.Enabled = true;
			uložitVýsledekToolStripMenuItem.Enabled = false;
			trackBar1.Visible = false;
			label3.Visible = false;
			label4.Visible = false;
			label5.Visible = false;
			label6.Visible = false;
			label7.Visible = false;

			buttonDetail.Visible = false;
			buttonZpet.Visible = false;
			spektrum = false;

			// The plot is rescaled after detection because col now holds the filtered signal.
			přepočet();
			Refresh();
			kresleni();
		}
		/// <summary>
		/// Prepares one transform of n complex points: copies filtr into xn and fin, pins fin and
		/// fout, and builds a backward plan (fplan1) and a forward plan (fplan2) on the pinned
		/// arrays.
		/// </summary>
		public void InitFFTW(int n)
		{

			pin = fftwf.malloc(n * 8);
			pout = fftwf.malloc(n * 8);
			fin = new float[n * 2];
			fout = new float[n * 2];
			xn = new float[n * 2];
			int i = 0;
			// filtr must hold at most 2n floats; the rest of xn stays zero.
			for (; i < filtr.Count; i++)
			{
				xn[i] = filtr[i];
			}

			// Pinning keeps fin and fout at fixed addresses while FFTW reads and writes them
			// through raw pointers.
			hin = GCHandle.Alloc(fin, GCHandleType.Pinned);
			hout = GCHandle.Alloc(fout, GCHandleType.Pinned);

			i = 0;
			for (; i < n * 2; i++) fin[i] = xn[i];

			Marshal.Copy(fin, 0, pin, n);
			Marshal.Copy(fout, 0, pout, n);
			// Estimate planning does not overwrite the arrays, so the data copied into fin before
			// planning survives.
			fplan1 = fftwf.dft_1d(n, hin.AddrOfPinnedObject(), hout.AddrOfPinnedObject(), fftw_direction.Backward,
				fftw_flags.Estimate);
			fplan2 = fftwf.dft_1d(n, hin.AddrOfPinnedObject(), hout.AddrOfPinnedObject(), fftw_direction.Forward,
				fftw_flags.Estimate);

			// Clearing filtr here is what lets the next FFT or filtrace start from an empty
			// buffer.
			filtr.Clear();
		}
		/// <summary>
		/// Inverse transform of delka complex points from filtr; the real parts land in xnrealna.
		/// </summary>
		public void IFFT(int delka)
		{
			try
			{
				InitFFTW(delka);

				ExecutePlan(fplan1); //plán pro IFFT

				xnrealna.Clear();

				// The loop steps by two to read only real parts, and divides by n because FFTW
				// does not normalise, e.g. 5000 points are divided by 5000.
				for (int i = 0; i < fout.Length; i++)
				{

					xnrealna.Add(fout[i] / (fout.Length / 2));
					i++;
				}
				FreeFFTW();
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, "Chyba při otvírání souboru " + " protože '" +
				ex.Message + " (" + ex.GetType().Name + ")'.", "Open...", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		/// <summary>
		/// Forward transform of a real sequence: interleaves it with zero imaginary parts into
		/// filtr, runs the forward plan and splits the result into xkrealna and xkimag.
		/// </summary>
		public void FFT(Collection<float> signalproFFT)
		{
			try
			{
				int i = 0;
				// Relies on filtr being empty on entry, which InitFFTW's clear ensures after any
				// earlier transform.
				for (; i < signalproFFT.Count; i++)
				{
					filtr.Add(signalproFFT[i]);
					filtr.Add(0);
				}
				InitFFTW(signalproFFT.Count);
				xkrealna.Clear();
				xkimag.Clear();
				ExecutePlan(fplan2); //plán pro FFT
				i = 0;
				// Steps by two, taking real then imaginary parts.
				for (; i < fout.Length; i++)
				{
					xkrealna.Add(fout[i]);
					i++;
					xkimag.Add(fout[i]);
				}
				FreeFFTW();
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, "Chyba při otvírání souboru " + " protože '" +
				ex.Message + " (" + ex.GetType().Name + ")'.", "Open...", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		public void ExecutePlan(IntPtr plan)
		{
			fftwf.execute(plan);
		}
		/// <summary>
		/// Frees both buffers, destroys both plans and unpins the arrays; must follow each InitFFTW
		/// once.
		/// </summary>
		public void FreeFFTW()
		{
			fftwf.free(pin);
			fftwf.free(pout);
			fftwf.destroy_plan(fplan1);
			fftwf.destroy_plan(fplan2);
			hin.Free();
			hout.Free();

		}

		private void detekceST_Click(object sender, System.EventArgs e)
		{
			detekceSTcel();
		}
		/// <summary>
		/// Picks 129 consecutive beats that pass the amplitude and R-R checks and places the T
		/// peaks; refuses with a warning unless QRS detection is done and ST detection is not.
		/// </summary>
		public void detekceSTcel()
		{
			ikona = false;
			if (!detekceQRS1 || detekceST1)
			{
				ikona = true;
				iko = SystemIcons.Warning;
				if (!spektrum)kresleni();
				else kresleniSpektr();
				tepováfrek.Text = "Nelze provádět detekci S-T,\nbez předchozí detekce QRS komplexu";
				return;
			}

			
		
			tepováfrek.Text = "";
			pozice2.Clear();
			pozicenem.Clear();
			počet  = 0;
			int i = 0;
			// Restores the full peak list, so a repeated run or a new manual start does not
			// inherit peaks already trimmed.
			for (; i < pozicepuvod.Count; i++)
			{
				pozicenem.Add(pozicepuvod[i]);
			}
			i = 0;
			for (; i < pozicenem.Count; i++)
			{
				pozice2.Add(pozicenem[i]);
			}
			signal128.Clear();
			// find128 runs test128, oprava and detekceS_T in turn; failures only show as status
			// text.
			find128();
			// These literal messages are how a failure from find128 or test128 reaches here;
			// changing either string breaks this check.
			if (tepováfrek.Text == "Signál má příliš málo cyklů pro detekci, zvolte jiný počátek!") return;
			if (tepováfrek.Text == "Signál není vhodny pro detekci TWA") return;

			rucne.Visible = false;
			spektral.Visible = true;
			spektral.Enabled = true;
			detekceST1 = true;
			hScrollBar1.Value = 0;
			// After this the plot shows signal128 starting at the block's first peak, so the
			// scroll is reset.
			přepočet();
			Refresh();
			kresleni();

			počet = 0;
			detekceST.Enabled = false;
		}
		/// <summary>
		/// Builds the 129-peak block: in manual mode first drops peaks left of the clicked point,
		/// then takes peaks 0..128, their amplitudes and the samples between them, and runs the
		/// checks and T-peak search.
		/// </summary>
		public void find128()
		{
			Collection<float> pom = new Collection<float>();
			
			vrchol2.Clear();
			signal128.Clear();
			// Manual start example: click x = 130 with scroll 0 and z = 2 gives sample (130 - 30 +
			// 0) * 2 = 200; all peaks before it are removed.
			if (bod)
			{
				for (int i = 0; i < pozicenem.Count; i++)
				{
					if (pozice2[0] < (x - 30 + hScrollBar1.Value) * z)
					{
						pozice2.RemoveAt(0);
						pozicenem.RemoveAt(0);
						// Fewer than 130 remaining peaks ends the run with a message asking for an
						// earlier start.
						if (pozice2.Count < 130)
						{
							ikona = true;
							iko = SystemIcons.Warning;
							Refresh();
							kresleni();
							tepováfrek.Text = "Signál má příliš málo cyklů pro detekci, zvolte jiný počátek!";
							return;
						}
						i = i - 1;
					}
				}	
			}
			bod = false;
			// 129 peaks are the minimum for 128 beat intervals.
			if (pozice2.Count < 129)
			{
				ikona = true;
				iko = SystemIcons.Warning;
				Refresh();
				kresleni();
				tepováfrek.Text = "Signál není vhodny pro detekci TWA";
				return;
			}


			int j = pozice2[0];
			for (; j < pozice2[128]; j++) signal128.Add(col[j]);


			for (int i = 0; i < 129; i++)
			{
				pom.Add(col[pozice2[i]]);
				vrchol2.Add(col[pozice2[i]]);
			}

			// The median of the 129 amplitudes is the reference test128 compares each peak with.
			float hodnotamedianu = median(pom);
			test128(hodnotamedianu);
			detekceS_T();
		}
		/// <summary>
		/// Sorts descending by repeatedly taking the largest remaining value and returns the
		/// element at index Count / 2; for 129 values that is the middle one, for an even count the
		/// lower of the two middle values; the input collection is left empty.
		/// </summary>
		public float median(Collection<float> serazeni)
		{
			Collection<float> serazene = new Collection<float>();
			int delkaprum = serazeni.Count;
			int i = 0;

			float max = -500;
			int p = 0;
			while (delkaprum > 0)
			{
				while (i < delkaprum)
				{

					if (serazeni[i] < -500)
					{
						if (max < serazeni[i])
						{
							max = serazeni[i];
							p = i;

						}
					}
					else
					{
						if (max < serazeni[i])
						{
							max = serazeni[i];
							p = i;
						}
					}
					i++;
				}
				serazene.Add(max);
				serazeni.RemoveAt(p);
				i = 0;
				max = -500;
				delkaprum--;
			}
			// Example: 5, 1, 3 sort to 5, 3, 1 and index 1 gives 3.
			float median = serazene[serazene.Count / 2];
			return median;
		}
		/// <summary>
		/// Checks the block of 129 peaks. Amplitudes must lie within 0.7..1.3 of the median and R-R
		/// intervals within 0.6..1.6 s (150..400 samples at 250 Hz). Each failure calls oprava to
		/// shift the block past the bad beat, which re-runs this check recursively.
		/// </summary>
		public void test128(float hodnotamedianu)
		{
			// Each oprava call already re-ran test128 on the shifted block; this loop then goes on
			// reading the new vrchol2 and pozice2.
			int pozice = 0;
			for (int i = 129; 0 < i; i--)
			{
				// An empty vrchol2 means oprava ran out of beats, so the signal is declared
				// unsuitable and ST detection is left undone.
				if (vrchol2.Count == 0)
				{
					ikona = true;
					iko = SystemIcons.Warning;
					Refresh();
					kresleni();
					tepováfrek.Text = "Signál není vhodny pro detekci TWA";
					detekceST1 = false;
					return;
				}

				if (Math.Abs(vrchol2[i - 1]) < 0.7 * Math.Abs(hodnotamedianu) || Math.Abs(vrchol2[i - 1]) > 1.3 * Math.Abs(hodnotamedianu))
				{
					pozice = i - 1;
					oprava(pozice);
				}

			}
			// Second pass checks each of the 128 intervals between neighbouring block peaks.
			pozice = 0;
			for (int i = 0; i < 128; i++)
			{
				if (vrchol2.Count == 0)
				{
					ikona = true;
					iko = SystemIcons.Warning;
					Refresh();
					kresleni();
					tepováfrek.Text = "Signál není vhodny pro detekci TWA";
					detekceST1 = false;
					return;
				}

				if (pozice2[i + 1] - pozice2[i] < 3 * (int)fvz / 5 || pozice2[i + 1] - pozice2[i] > 8 * (int)fvz / 5)
				{
					pozice = i;
					oprava(pozice);
				}
			}
		}
		/// <summary>
		/// Places the ST point of each of the 128 beats from its R-R interval, then searches the T
		/// peak.
		/// </summary>
		public void detekceS_T()
		{
			if (tepováfrek.Text == "Signál není vhodny pro detekci TWA") return;
			poziceST.Clear();
			// Milliseconds per sample, 4 at 250 Hz.
			double kZT = 1000 / fvz;
			double pom = 0;
			tepováfrek.Text = "";
			for (int i = 0; i < 128; i++)
			{
				// Offset after R is 50 ms plus 1.3 times the square root of the R-R interval in
				// ms; e.g. 200 samples at 250 Hz is 800 ms, giving 50 + 36.8 = 86.8 ms, 21 samples
				// after truncation.
				pom = 50 + 1.3 * Math.Sqrt((pozice2[i + 1] - pozice2[i]) * kZT);
				pom /= kZT;

				poziceST.Add(pozice2[i] + (int)pom);

			}

			detekcevrchT();

		}
		/// <summary>
		/// Moves the 129-peak block forward past a failing beat: adds poz to the running offset
		/// počet, refills signal128, vrchol2 and pozice2 from pozicenem and checks the new block
		/// again.
		/// </summary>
		public void oprava(int poz)
		{

			signal128.Clear();
			vrchol2.Clear();

			// From a fresh start (počet 0) a failure at block index 40 gives počet 40 and a new
			// block pozicenem[41..169].
			počet = počet + poz;
			if (poz == 0) počet++;
			// When fewer than 130 peaks remain after the offset, nothing is refilled and the
			// cleared vrchol2 tells test128 to stop.
			if (počet + 130 > pozicenem.Count)
			{
			}
			else
			{


				for (int i = 0; i < pozicenem[počet + 129] - pozicenem[počet + 1]; i++)
				{
					signal128.Add(col[pozicenem[počet + 1] + i]);
				}

				Collection<float> prum2 = new Collection<float>();
				for (int i = 0; i < 129; i++)
				{
					prum2.Add(col[pozicenem[počet + i + 1]]);
					vrchol2.Add(col[pozicenem[počet + i + 1]]);
				}
				float hodnotamedianu = median(prum2);

				// pozice2 is replaced only after the median is taken, since median empties prum2,
				// not pozice2.
				pozice2.Clear();

				for (int i = 0; i < 129; i++)
				{
					pozice2.Add(pozicenem[počet + i + 1]);
				}

				test128(hodnotamedianu);
			}
		}
		/// <summary>
		/// Finds the T peak on the first beat. It takes the largest deviation from the ST point
		/// within 0.28 s, skipping the first 0.08 s (70 and 20 samples at 250 Hz), and applies that
		/// same offset to all beats.
		/// </summary>
		public void detekcevrchT()
		{
			// Filters the original spectrum again with the upper edge at 25 Hz, keeping the
			// heart-rate high-pass from detekce; the edge stays at 25 afterwards.
			horníkmitočet = 25; //aby nám tam nezůstaly QRS komplexyy
			filtrace(col.Count);
			IFFT(col.Count);

			Collection<float> pom = new Collection<float>();
			float max = 0;
			int j = poziceST[0];

			// Differences are taken against the value at the ST point so the search measures the
			// deviation from it.
			for (; j < poziceST[0] + 7 * (int)fvz / 25; j++)
			{
				pom.Add(xnrealna[j] - xnrealna[poziceST[0]]);
			}
			// Offsets before 2 * fvz / 25 are not searched and are left unrectified.
			j = 2 * (int)fvz / 25;
			for (; j < pom.Count; j++)
			{
				pom[j] = Math.Abs(pom[j]);
				if (pom[j] > max)
				{
					max = pom[j];
					vrcholT = j;

				}
			}

			// Every beat's ST point is shifted by the one offset, turning poziceST into T-peak
			// positions.
			j = 0;
			for (; j < poziceST.Count; j++)
			{
				poziceST[j] = poziceST[j] + vrcholT;
			}
		}
		/// <summary>
		/// Cuts a 60-sample window around each T peak for 128 beats, subtracts a per-beat reference
		/// level and scales by 1000; in simulation modes it adds the bump to alternate beats.
		/// </summary>
		public float[,] plneniVlnyT()
		{
			float[,] poleT = new float[128, 60];
			Collection<float> pom = new Collection<float>();
			float[] amplituda = new float[129];
			float[] gaus1 = new float[60];

			#region #gaus
			// gaus1 rises over 0..29 and mirrors over 30..59, a symmetric bump peaking near 1.
			for (int h = 0; h < 30; h++)
			{
				gaus1[h] = (float)gaus[h];
			}
			for (int h = 0; h < 30; h++)
			{
				gaus1[h + 30] = (float)gaus[29 - h];
			}
			#endregion

			for (int pom1 = 0; pom1 < 129; pom1++)
			{

				// Reference level per beat is the median of the 7 samples 15 to 21 before its R
				// peak.
				for (int h = 0; h < 7; h++) pom.Add(col[pozice2[pom1] - (15 + h)]);
				amplituda[pom1] = median(pom);
				pom.Clear();
			}
			for (int pom1 = 0; pom1 < 128; pom1++)
			{
				// Window runs from 30 samples before to 29 after the T peak.
				for (int h = 0; h < 60; h++) poleT[pom1, h] = (col[poziceST[pom1] - (30 - h)] - amplituda[pom1]) * 1000;
				if (toolStripPrechodna.Checked)
				{
					// Transient simulation: at an index in 30..39 or 80..99 the next beat gets the
					// bump and is skipped, so beats 31, 33, ..., 39 and 81, 83, ..., 99 alternate.
					if ((pom1 > 29 && pom1 < 40) || (pom1 > 79 && pom1 < 100))
					{
						pom1++;
						for (int h = 0; h < 60; h++) poleT[pom1, h] =
							(col[poziceST[pom1] - (30 - h)] - amplituda[pom1] + (float)(gaus1[h] * 0.04)) * 1000;
					}

				}
				// Permanent simulation bumps every odd beat 1..127; the bump adds up to about 0.04
				// * 0.999 * 1000 = 40 to each scaled sample.
				if (toolStripTrvala.Checked)
				{
					pom1++;
					for (int h = 0; h < 60; h++) poleT[pom1, h] =
						(col[poziceST[pom1] - (30 - h)] - amplituda[pom1] + (float)(gaus1[h] * 0.04)) * 1000;
				}

			}


			return poleT;
		}
		/// <summary>
		/// Spectral stage: restores the spectral zoom, builds the T-wave matrix and computes the
		/// spectrum and, if checked, MSM.
		/// </summary>
		public void spektr()
		{
			// Setting zoom here raises zoom_ValueChanged, which in the spectral view only redraws
			// from poleValt2.
			if (save[6] > 0) zoom.Value = save[6];
			else zoom.Value = 1;
			tepováfrek.Text = "";
			spektrum = true;
			float[,] poleT = plneniVlnyT();
			spektralvypocet(poleT);
		}

		/// <summary>
		/// For each of the 60 sample offsets, FFTs the 128-beat series and averages the magnitudes
		/// into one beat spectrum; bin 64 is the alternation frequency of 0.5 cycles per beat and
		/// bins 56..63 are the noise band.
		/// </summary>
		public void spektralvypocet(float[,] poleT)
		{
			Collection<float> řadaT = new Collection<float>();
			float[,] vysl = new float[60, 128];
			for (int i = 0; i < 60; i++)
			{
				for (int j = 0; j < 128; j++)
				{
					řadaT.Add(poleT[j, i]);
				}

				FFT(řadaT);
				for (int k = 0; k < 128; k++)
				{
					// Magnitudes are divided by 128, the series length.
					vysl[i, k] = ((float)Math.Sqrt(xkrealna[k] * xkrealna[k] + xkimag[k] * xkimag[k]) / 128);
				}

				řadaT.Clear();
			}
			float[] enerSpektrum = new float[128];
			for (int i = 0; i < 128; i++)
			{

				for (int j = 0; j < 60; j++)
				{

					enerSpektrum[i] = enerSpektrum[i] + vysl[j, i];

				}
				enerSpektrum[i] = enerSpektrum[i] / 60;


			}
			float V1 = 0;
			float V2 = 0;
			float Vdif = 0;
			double Vstand = 0;

			// Noise mean over the 8 bins just below the alternans bin.
			for (int i = 0; i < 8; i++)
			{
				V1 = V1 + enerSpektrum[56 + i];
			}
			V1 = V1 / 8;
			// Valt = square root of (alternans bin minus noise mean), clamped at zero; e.g. 9.0
			// against a noise mean of 5.0 gives 2.
			V2 = enerSpektrum[64];
			Vdif = V2 - V1;
			if (Vdif < 0) Vdif = 0;
			ValtSpekt = Math.Sqrt(Vdif);
			// Sample standard deviation of the noise bins, dividing by n - 1 = 7.
			for (int i = 0; i < 8; i++)
			{
				Vstand = Vstand + Math.Pow(enerSpektrum[56 + i] - V1, 2);

			}
			Vstand = Math.Sqrt((Vstand / 7));

			// A perfectly flat noise band would divide by zero, so a tiny floor is used.
			if(Vstand == 0) Vstand = 0.00001;
			k = ((Vdif) / Vstand);

			zoom.Visible = false;
			label2.Visible = false;
			label1.Visible = false;
			fvz1.Visible = false;

			prepocetSpektra(enerSpektrum);
			Refresh();
			ikona = true;
			iko = SystemIcons.Information;
			// Both results are truncated to two decimals, e.g. 3.4567 becomes 3.45.
			ValtSpekt = (int)(ValtSpekt * 100) / 100.0;
			k = (int)(k * 100) / 100.0;

			kresleniSpektr();
			// MSM runs only when its menu item is checked; it also draws the MSM panel.
			if(ModSpekt.Checked)
			{ 
				MSM();
			}
		}
		/// <summary>
		/// Shows the stored MSM curve for the chosen window length without recomputing it.
		/// </summary>
		private void trackBar1_Scroll(object sender, System.EventArgs e)
		{
			stop = false;
			Refresh();
			// Example: track value 7 gives length 14 and row (14 - 8) / 2 = 3.
			int delka = trackBar1.Value * 2;
			double[] Valt2 = new double[256];
			for (int i = 0; i < 256; i++)
			{
				Valt2[i] = poleValt2[(delka - 8) / 2, i];
				
			}
			kresleniSpektr();
			prepocetValt(Valt2);
			stop = true;
		}
		
		private void MSM()
		{
			float[,] poleT;
			int delka = trackBar1.Value * 2;

			double[] Valt2;
			// Both branches compute the measured curve for the current length and fill all 13
			// stored rows; the ideal branch also shows the template controls.
			if (!idealprůb.Checked)
			{
				poleT = plneniVlnyT();
				Valt2 = MSMvypocet(poleT, delka);
				prepocetValt(Valt2);
				PametValt2(poleT);
			}
			else
			{
				poleT = plneniVlnyT();
				Valt2 = MSMvypocet(poleT, delka);
				prepocetValt(Valt2);
				idealSimulace();		
				PametValt2(poleT);
			}
		

		} 
		/// <summary>
		/// Computes MSM for all 13 window lengths and stores them so the track bar can switch
		/// without recomputation. In ideal mode it fills columns 128..255 from the template instead
		/// of the measured half.
		/// </summary>
		private void PametValt2(float[,] poleT)
		{
			// All 13 lengths are computed here, each drawn as it finishes, which is why the wait
			// cursor is shown.
			this.Cursor = Cursors.WaitCursor;
			trackBar1.Visible = true;
			for (int delka = 0; delka < 13; delka++)
			{
				double[] Valt2 = MSMvypocet(poleT, 8 + (delka * 2));
							

				// Normal call: the measured half of the result is stored, and with the template
				// on, the template half shown is the one stored by an earlier buttonOk_Click.
				if (!idealTWA)
				{
					for (int i = 0; i < 128; i++)
					{
						poleValt2[delka, i] = Valt2[i];
					}
					if(idealprůb.Checked)
					{ 
					for (int i = 128; i < 256; i++)
					{
						Valt2[i] = poleValt2[delka,i];
					}
					
					}
					// The track bar follows the length being computed, so it ends at 16 (length
					// 32).
					trackBar1.Value = delka + 4;
					Refresh();
					kresleniSpektr();
					prepocetValt(Valt2);
				}
				else
				{
					for (int i = 128; i < 256; i++)
					{
						poleValt2[delka, i] = Valt2[i];
					}
					for (int i = 0; i < 256; i++)
					{
						Valt2[i] = poleValt2[delka, i];
					}
					trackBar1.Value = delka + 4;
					Refresh();
					kresleniSpektr();
					prepocetValt(Valt2);
				}
				
				
			}
			this.Cursor = Cursors.Default;
		}
		/// <summary>
		/// Moving spectral analysis: for each start beat i, takes okno consecutive beats wrapping
		/// round the 128-beat block, FFTs each of the 60 sample series, averages the magnitudes and
		/// reads alternans minus neighbouring noise; returns 256 values, measured curve first,
		/// template curve second, the unused half zero.
		/// </summary>
		public double[] MSMvypocet(float[,] poleT,int okno)
		{
			#region deklarace vzorec
			

			float[,] vzorec = new float[128, 60];
			// The template is built whenever the ideal item is checked but is read only when
			// idealTWA is true.
			if (idealprůb.Checked)
			{
				double[] ampli = new double[60];
				double[] zapro = new double[60];

				// Half-sine T waves over 0..177 degrees in 3-degree steps, peaking at 160 for
				// normal beats and 135 for alternating ones.
				for (int t = 0; t < 60; t++)
				{
					ampli[t] = 160 * Math.Sin((t * 3 / 180.0) * Math.PI);
					zapro[t] = 135 * Math.Sin((t * 3 / 180.0) * Math.PI);
				}
				for (int t = 0; t < 128; t++)
				{

					// Inside a region the beat gets the 135 wave and the next one the 160 wave;
					// e.g. start 20, length 10 gives 135 on beats 21, 23, ..., 29 and 160
					// everywhere else.
					if (t > pocatek1.Value && t < pocatek1.Value + delka1.Value && t < 127)
					{
						for (int j = 0; j < 60; j++)
						{
							vzorec[t, j] = (float)zapro[j];
						}
						t++;
					}
					// The second region is used only when zoom shows 2 regions.
					if (zoom.Value == 2)
					{
						if (t > pocatek2.Value && t < pocatek2.Value + delka2.Value && t < 127)
						{

							for (int j = 0; j < 60; j++)
							{
								vzorec[t, j] = (float)zapro[j];
							}
							t++;
						}
					}
					// The current beat (the partner after a 135 beat, or any other beat) gets the
					// 160 wave.
					for (int j = 0; j < 60; j++)
					{
						vzorec[t, j] = (float)ampli[j];
					}

				}
			}
			#endregion
			#region deklarace validace

			float[,] valid = new float[60, okno];
			float[,] validvysledky = new float[128, okno];
			Collection<float> řadaT = new Collection<float>();
			float[,] fft = new float[60, okno];
			float[,] fftvysledky = new float[128, okno];
			Collection<float> řadaVzorec = new Collection<float>();

			#endregion
			// Start beats near the end wrap round: with okno 16 and i = 120 the series uses beats
			// 120..127 then 0..7.
			for (int i = 0; i < 128; i++)
			{
				for (int j = 0; j < 60; j++)
				{
					for (int k = 0; k < okno; k++)
					{
						if (!idealTWA)
						{
							if (k + i < 128) řadaT.Add(poleT[k + i, j]);
							else řadaT.Add(poleT[k + i - 128, j]);
						}
						if (idealTWA)
						{
							if (k + i < 128) řadaVzorec.Add(vzorec[k + i, j]);
							else řadaVzorec.Add(vzorec[k + i - 128, j]);
						}
					}


					if (!idealTWA)
					{
						FFT(řadaT);
						for (int k = 0; k < okno; k++)
						{
							// Magnitudes are divided by the window length.
							valid[j, k] = ((float)Math.Sqrt(xkrealna[k] * xkrealna[k] + xkimag[k] * xkimag[k]) / okno);
						}

						řadaT.Clear();
					}
					if (idealTWA)
					{
						FFT(řadaVzorec);
						for (int k = 0; k < okno; k++)
						{
							fft[j, k] = ((float)Math.Sqrt(xkrealna[k] * xkrealna[k] + xkimag[k] * xkimag[k]) / okno);
						}
						řadaVzorec.Clear();
					}
				}
				// Averaging over the 60 sample offsets gives one spectrum per start beat.
				float[] vysledky = new float[okno];
				float[] vysledky2 = new float[okno];
				for (int k = 0; k < okno; k++)
				{
					for (int j = 0; j < 60; j++)
					{
						if (!idealTWA)
						{
							vysledky[k] = vysledky[k] + valid[j, k];
						}
						if (idealTWA)
						{
							vysledky2[k] = vysledky2[k] + fft[j, k];
						}
					}
					if (!idealTWA)
					{
						vysledky[k] = vysledky[k] / 60;
					}
					if (idealTWA)
					{
						vysledky2[k] = vysledky2[k] / 60;
					}

				}

				for (int k = 0; k < okno; k++)
				{
					if (!idealTWA)
					{
						validvysledky[i, k] = vysledky[k];
					}
					if (idealTWA)
					{
						fftvysledky[i, k] = vysledky2[k];
					}
				}
			}
			float[] energieokna = new float[128];
			float[] prumvalid = new float[128];
			float[] valtvold = new float[128];
			double[] valtvnew = new double[128];

			float[] energieoknafft = new float[128];
			float[] prumfft = new float[128];
			float[] valtvoldfft = new float[128];
			double[] valtvnewfft = new double[128];


			// Noise level is the mean of bins okno/2 + 1 and + 2, plus bins + 3 and + 4 for
			// windows longer than 16; e.g. okno 20 gives alternans bin 10 and noise bins 11..14.
			for (int i = 0; i < 128; i++)
			{
				for (int j = 0; j < 2; j++)
				{
					if (!idealTWA)
					{
						energieokna[i] = energieokna[i] + validvysledky[i, okno / 2 + j + 1];
						if (okno > 16)
						{
							energieokna[i] = energieokna[i] + validvysledky[i, okno / 2 + j + 3]; // aby vzorky nebyly v maximu
						}
					}
					if (idealTWA)
					{
						energieoknafft[i] = energieoknafft[i] + fftvysledky[i, okno / 2 + j + 1]; //aby vzorek nebyl v exaktním maximu
					}
				}
				if (!idealTWA)
				{
					energieokna[i] = energieokna[i] / 2;
					if (okno > 16)
					{
						energieokna[i] = energieokna[i] / 2;
					}
				}
				if (idealTWA)
				{
					energieoknafft[i] = energieoknafft[i] / 2;
				}

				if (!idealTWA)
				{
					// Bin okno/2 is the 0.5 cycles per beat alternation bin for an even window.
					prumvalid[i] = validvysledky[i, okno / 2];
				}
				if (idealTWA)
				{
					prumfft[i] = fftvysledky[i, okno / 2];
				}

				if (!idealTWA)
				{
					// Measured value is alternans minus noise, clamped at zero; the template keeps
					// its raw alternans bin.
					valtvold[i] = prumvalid[i] - energieokna[i];
				}
				if (idealTWA)
				{
					valtvoldfft[i] = prumfft[i];
				}
				if (!idealTWA)
				{
					if (valtvold[i] < 0) valtvold[i] = 0;
				}
				if (idealTWA)
				{
					if (valtvoldfft[i] < 0) valtvoldfft[i] = 0;
				}
			}
			// Each value is moved by half a window so it is plotted at its window's centre,
			// wrapping: okno 16 and i = 3 read position 128 - (8 - 3) = 123.
			for (int i = 0; i < 128; i++)
			{
				if (!idealTWA)
				{
					if ((i - okno / 2) > -1) valtvnew[i] = Math.Sqrt(valtvold[i - okno / 2]);
					else valtvnew[i] = Math.Sqrt(valtvold[128 - (okno / 2 - i)]);
				}
				if (idealTWA)
				{
					if ((i - okno / 2) > -1) valtvnewfft[i] = Math.Sqrt(valtvoldfft[i - okno / 2]);
					else valtvnewfft[i] = Math.Sqrt(valtvoldfft[128 - (okno / 2 - i)]);
				}
			}
			// Output layout: 0..127 measured, 128..255 template.
			double[] col22 = new double[256];

			for (int i = 0; i < 256; i++)
			{
				if (i < 128) col22[i] = valtvnew[i];
				if (i > 127) col22[i] = valtvnewfft[i - 128];
			}

			return col22;

		}

		/// <summary>
		/// Shows the controls for placing template regions; zoom is limited to 2 because it now
		/// counts regions.
		/// </summary>
		public void idealSimulace()
		{
			if (!ModSpekt.Checked) return;
			zoom.Visible = true;
			zoom.Maximum = 2;
			label2.Visible = true;
			label2.Text = "Počet alternaci";
			labelDelkaalt.Visible = true;
			labelpocalt.Visible = true;

			pocatek1.Visible = true;
			delka1.Visible = true;
		
			tepováfrek.Visible = true;
			if (!ModSpekt.Checked) return;
			trackBar1.Visible = true;
			label3.Visible = true;
			label4.Visible = true;
			label5.Visible = true;
			label6.Visible = true;
			label7.Visible = true;
			zoom.Visible = true;
			label2.Visible = true;
			label2.Text = "Počet alternaci";
			
			

		}
		/// <summary>
		/// Saves the spectral zoom into save[6] and shows the second region's controls only when
		/// two regions are selected and the first region's controls are already shown.
		/// </summary>
		public void upravaspekter()
		{
			save[6] = (int)zoom.Value;
			if (zoom.Value > 1)
			{
				if (pocatek1.Visible == true)
				{
					pocatek2.Visible = true;
					delka2.Visible = true;
				}
			}
			else
			{
				pocatek2.Visible = false;
				delka2.Visible = false;
			}
		}
		/// <summary>
		/// Repaints the current view unless a handler has set stop to false and draws itself.
		/// </summary>
		private void DetekceTWA_Paint(object sender, System.EventArgs e)
		{
			if (stop == false)
			{
				
			}
			else
			{
				
				if (!spektrum)
				{
					kresleni();
		
				}
				else
				{
					kresleniSpektr();
					// The stored MSM curve for the current track value is redrawn after the
					// spectrum, since Refresh erased it.
					if (ModSpekt.Checked)
					{
						int delka = trackBar1.Value * 2;
						double[] Valt2 = new double[256];
						for (int i = 0; i < 256; i++)
						{
							Valt2[i] = poleValt2[(delka - 8) / 2, i];

						}
						prepocetValt(Valt2);
					}
				}
				// A loaded .tws result is redrawn from its stored curves as well.
				if (twsfile)
				{
					
					kresleniSpektr();
					if (ModSpekt.Checked)
					{
						int delka = trackBar1.Value * 2;
						double[] Valt2 = new double[256];
						for (int i = 0; i < 256; i++)
						{
							Valt2[i] = poleValt2[(delka - 8) / 2, i];

						}
						prepocetValt(Valt2);
					}
			
				}


			}
		}

		/// <summary>
		/// Draws the signal view onto panel1: icon, scroll setup, grid, axis labels, the decimated
		/// trace, then peak markers or T windows depending on the stage.
		/// </summary>
		private void kresleni()
		{
			if (ikona)
			{
				System.Drawing.Graphics g2 = ikony.CreateGraphics();
				System.Drawing.Rectangle r;
				
				r = new Rectangle(10, 5, 25, 25);
				g2.DrawIcon(iko, r);
			}

			if (graf)
			{

				hScrollBar1.Visible = true;
				// The extra 99 offsets LargeChange of 100: the largest value a user can scroll to
				// is Maximum - LargeChange + 1, which equals count - width, so the last point
				// reaches the right edge.
				if (panel1.Width < prepochodnota.Count)
				{
					hScrollBar1.Maximum = prepochodnota.Count - panel1.Width + 99;

				}
				else
				{

					hScrollBar1.Maximum = 0;
					c = 0;
					hScrollBar1.Visible = false;
				}

				// panelwidth is then clipped so drawing never reads past the end of prepochodnota
				// after scrolling.
				c = hScrollBar1.Value;
				int panelwidth = panel1.Width - 1;
				int pocetvzorku = prepochodnota.Count - c;

				if (pocetvzorku < panelwidth) panelwidth = pocetvzorku;
				if (panelwidth > prepochodnota.Count)
				{
					panelwidth = prepochodnota.Count;
				}

				//kreslení
				System.Drawing.Graphics g = panel1.CreateGraphics();
				System.Drawing.Pen p = new System.Drawing.Pen(System.Drawing.Color.Black);
				System.Drawing.Pen p1 = new System.Drawing.Pen(System.Drawing.Color.DarkGray);

				System.Drawing.Graphics g1 = panel1.CreateGraphics();
				System.Drawing.Font drawFont1 = new System.Drawing.Font("Arial", 9);
				StringFormat drawFormat1 = new StringFormat();

				drawFormat1.Alignment = StringAlignment.Center;


				StringFormat drawFormat2 = new StringFormat();

				drawFormat2.Alignment = StringAlignment.Near;

				g1.DrawString("t [s]", drawFont1, Brushes.Black, panel1.Width / 2, 310, drawFormat1);
				
				System.Drawing.Brush br = new SolidBrush(Color.WhiteSmoke);
				System.Drawing.Graphics g10 = panel1.CreateGraphics();

				// After ST detection each T window gets a light box starting 29 samples before the
				// T peak; positions are relative to pozice2[0] because signal128 starts there, and
				// 30 pixels are the left margin.
				if (detekceQRS1)
				{
					if (detekceST1)
					{
						int i = 0;
						for (; i < poziceST.Count - 1; i++)
						{
							if (((poziceST[i] + 30 - pozice2[0]) / z) - c > 0)
							{
								g10.FillRectangle(br, ((poziceST[i] - 29 - pozice2[0]) / z) - c + 30, 0, 60 / z, 275);
							}

						}
					}
				}
				int pom = 0;

				// Vertical grid every fvz / 5 pixels; with z samples per pixel each step is 0.2 *
				// z seconds, so labels read 0.2 * pom * z.
				for (; pom < prepochodnota.Count / 50; pom++)
				{
					if (((int)fvz / 5) * pom - c > -5)
					{
						Point[] pointsx =
						{
							new Point(((int)fvz / 5) * pom - c + 30, 0),
							new Point(((int)fvz / 5) * pom - c + 30, 288)
						};

						g.DrawLines(p1, pointsx);
						double cas = 0.2 * pom * z; //* z kvůli zoomu
						string casový = System.Convert.ToString(cas);
						g1.DrawString(casový, drawFont1, Brushes.Black, ((int)fvz / 5) * pom - c + 30, 291, drawFormat1);
					}
				}
				
				#region osa y
				Graphics g12 = panel1.CreateGraphics();
				Graphics g13 = panel1.CreateGraphics();
				g13.DrawString("U [mV]", drawFont1, Brushes.Black, 22, 310, drawFormat1);

				// About 12 labels at most: every j-th grid row is drawn.
				int j = (prepochodnotaosyy.Count + 1) / 12;
				if (j == 0) j = 1;

				for (pom = 0; pom < prepochodnotaosyy.Count; pom += j)
				{
					{
						Point[] pointsx12 =
						{
							new Point(30, prepochodnotaosyy[pom]),
							new Point(4000, prepochodnotaosyy[pom])
						};

						double skutProne = (double)skuthodnotaosyy[pom];
						string prekresliProosy = System.Convert.ToString(skutProne);
						g1.DrawString(prekresliProosy, drawFont1, Brushes.Black, 1, prepochodnotaosyy[pom] - 7, drawFormat2);
						g12.DrawLines(p1, pointsx12);

					}
				}
				#endregion

				Graphics g2 = panel1.CreateGraphics();

				int[] spočítejbody = new int[prepochodnota.Count];

				pom = 0;
				for (; pom < prepochodnota.Count - 1; pom++) spočítejbody[pom + 1] = spočítejbody[pom] + 1;
				pom = 0;

				for (; pom < panelwidth - 1; pom++)
				{
					Point[] vykresli =
					{
						new Point(spočítejbody[pom] + 30, prepochodnota[pom + c]),
						new Point(spočítejbody[pom + 1] + 30, prepochodnota[pom + 1 + c])
					};
					System.Drawing.Pen red = new System.Drawing.Pen(System.Drawing.Color.Red);
					g2.DrawLines(red, vykresli);

				}
				// Drawing the trace re-enables Paint, so scroll and click handlers need not reset
				// stop themselves.
				stop = true;
				//pozice x na které klikám
				#region detekce QRS
				if (!detekceQRS1) return;
				// In manual mode a blue line marks the clicked start point.
				if (bod)
				{
					Graphics g4 = panel1.CreateGraphics();
					Point[] pp =
					{
						new Point(x, 0),
						new Point(x, 270)
					};
					System.Drawing.Pen pen1 = new System.Drawing.Pen(System.Drawing.Color.Blue);
					g4.DrawLines(pen1, pp);

				}
				Collection<int> pozicePrekresleni = new Collection<int>();
				// Before ST detection each detected peak gets a black line.
				if (!detekceST1)
				{
				
					pom = 0;
					for (; pom < pozicenem.Count; pom++)
					{
						pozicePrekresleni.Add(pozicenem[pom]);
					}

					pom = 0;
					for (; pom < pozicePrekresleni.Count; pom++)
					{
						if (pozicePrekresleni[pom] / z - c > 0)
						{

							Point[] pp1 =
							{
								new Point(pozicePrekresleni[pom] / z - c + 30, 0),
								new Point(pozicePrekresleni[pom] / z - c + 30, 275)
							};
							g2.DrawLines(p, pp1);
						}


					}
				}
				else
				{
					// After ST detection the black and violet lines mark the start and end of each
					// 60-sample T window.
					pom = 0;
					for (; pom < pozice2.Count; pom++)
					{
						pozicePrekresleni.Add(pozice2[pom] - pozice2[0]);
					}
					pom = 0;
					for (; pom < poziceST.Count - 1; pom++)
					{
						if ((poziceST[pom] - 30 - pozice2[0]) / z - c > 0)
						{
							Point[] pp = {
					new Point((poziceST[pom] - 30 - pozice2[0]) / z - c + 30, 0),
					new Point((poziceST[pom] - 30 - pozice2[0]) / z - c + 30, 275)
				};
							g2.DrawLines(p, pp);
						}

						if ((poziceST[pom] + 30 - pozice2[0]) / z - c > 0)
						{
							Point[] pp1 = {
					new Point((poziceST[pom] + 30 - pozice2[0]) / z - c + 30, 0),
					new Point((poziceST[pom] + 30 - pozice2[0]) / z - c + 30,275)
				};
							System.Drawing.Pen p11 = new System.Drawing.Pen(System.Drawing.Color.Violet);
							g2.DrawLines(p11, pp1);
						}
					}
				}
				#endregion
			}
		}

		/// <summary>
		/// Converts col (before ST detection) or signal128 (after) to pixel rows, taking every z-th
		/// sample, and builds the y-axis grid rows and labels.
		/// </summary>
		private void přepočet()
		{
			Collection<float> col2 = new Collection<float>();
			float max = -999999;
			if (!detekceST1)  //kquli detekci pozic QRS
			{
				int i = 0;
				for (; i < col.Count; i++)
				{
					col2.Add(col[i]);
				}
			}
			else
			{
				int i = 0; //kquli detekci S - T a plnění prahové hodnoty
				for (; i < signal128.Count; i++)
				{
					col2.Add(signal128[i]);
				}
			}
			int j = col2.Count;
			int i1 = 0;
			while (i1 < j)
			{

				if (max < col2[i1])
				{
					max = col2[i1];
				}
				i1++;
			}

			float min = max;
			i1 = 0;
			while (i1 < j)
			{
				if (min > col2[i1])
				{

					min = col2[i1];
				}
				i1++;
			}
			// Scale: k = 5.6 / range, at least 1 and truncated to an integer when applied, giving
			// int(k) * 50 pixels per unit; e.g. range 1.0 gives 250 px per unit and a trace
			// spanning rows 10..260, range 2 gives 100 px per unit.
			decimal kz = (decimal)max - (decimal)min;
			decimal k = 0;
			if (kz > 0)
			{
				k = (decimal)5.6 / kz;
			}

			//kvůli rozsahu signálu


			if (k < 1) //Kquli rozsahu signálu a určení parametru "k"
			{
				k = 1;
			}
			z = (int)zoom.Value;

			prepochodnota.Clear();
			i1 = 0;
			decimal prekresli;
			// Rows count downward from max, with a 10-pixel top margin.
			for (; i1 < col2.Count; i1 += z)
			{
				prekresli = (decimal)max - (decimal)col2[i1];
				prekresli = prekresli * (int)k * 50;
				prepochodnota.Add((int)prekresli + 10);
			}

			prepochodnotaosyy.Clear();
			skuthodnotaosyy.Clear();

			// Top label is max + 0.015 rounded down to 0.1, e.g. 1.234 gives 1.2; labels then step
			// down by 0.05 until row 270.
			decimal uosa = ((decimal)max + (decimal)0.015) * 10;
			uosa = (int)uosa;
			uosa = uosa * 10;
			uosa = uosa / 100;
			i1 = 0;
			while (i1 < 270)
			{
				decimal prekresliosa = (decimal)max - (decimal)uosa;
				prekresliosa = prekresliosa * (int)k * 50;
				//prepočet jako u předešlého prekresli
				prepochodnotaosyy.Add((int)prekresliosa + 10);
				skuthodnotaosyy.Add(uosa);
				uosa = uosa - (decimal)0.05;
				i1 = (int)prekresliosa + 10;
			}



		}
		/// <summary>
		/// Stores the raw 128-bin spectrum and converts it to rows at 10 pixels per unit, clipped
		/// at the 270-pixel bottom.
		/// </summary>
		private void prepocetSpektra(float[] enerSpektrum)
		{
			prepochodnota.Clear();
            prepochodnotanem.Clear();
			int i = 0;

			for (; i < 128; i++)
			{
                prepochodnotanem.Add(enerSpektrum[i]);
                // Example: 3.2 becomes 32 pixels and row 238; values of 27 or more sit on the top
                // clip.
                enerSpektrum[i] = enerSpektrum[i] * 10;
				prepochodnota.Add((int)enerSpektrum[i]);
				if (prepochodnota[i] > 270) prepochodnota[i] = 270;
				prepochodnota[i] = 270 - prepochodnota[i];
			}
		}
		/// <summary>
		/// Draws the spectral view: status text with Valt and k, axes, and either the full spectrum
		/// (128 points) or the detail (any other count).
		/// </summary>
		public void kresleniSpektr()
		{
			hScrollBar1.Visible = false;
			tepováfrek.Text = "Valt=" + ValtSpekt + "uV";
			if (ModSpekt.Checked)
			{
                tepováfrek.Text += "     MSM - délka okna: " + (trackBar1.Value * 2);
			}

			tepováfrek.Text += "\n";
			tepováfrek.Text += "k=" + k;
			if (toolStripPrechodna.Checked) tepováfrek.Text += "        Simulace přechodné TWA";
			if (toolStripTrvala.Checked) tepováfrek.Text += "        Simulace trvalé TWA";

			System.Drawing.Graphics g0 = ikony.CreateGraphics();
			System.Drawing.Rectangle r;

			r = new Rectangle(10, 5, 25, 25);
			g0.DrawIcon(iko, r);

			System.Drawing.Graphics g = panel1.CreateGraphics();
			System.Drawing.Pen p = new System.Drawing.Pen(System.Drawing.Color.DarkGray);

			System.Drawing.Graphics g1 = panel1.CreateGraphics();
			System.Drawing.Font drawFont1 = new System.Drawing.Font("Arial", 9);
			System.Drawing.Font drawFont2 = new System.Drawing.Font("Arial", 7);
			StringFormat drawFormat1 = new StringFormat();
			drawFormat1.Alignment = StringAlignment.Center;

			StringFormat drawFormat2 = new StringFormat();

			drawFormat2.Alignment = StringAlignment.Near;

			g1.DrawString("Frel [-]", drawFont1, Brushes.Black, 232, 298, drawFormat1);

			int i = 0;

			#region Osa X
			// Full view: 5 pixels per bin, so 64 pixels are 12.8 bins, 0.1 cycles per beat on a
			// 128-beat series.
			if (prepochodnota.Count == 128)
			{
				for (; i < 7; i++)
				{
					Point[] pointsx =
					{
						new Point(i * 64 + 40, 0),
						new Point(i * 64 + 40, 280)
					};

					g.DrawLines(p, pointsx);
					double frekv = 0.1 * i;
					string prekresliProx = System.Convert.ToString(frekv);
					g1.DrawString(prekresliProx, drawFont1, Brushes.Black, i * 64 + 40, 283, drawFormat1);
				}
			}
			else
			{
				// Detail view: 10 pixels per bin, so 64 pixels are 6.4 bins, 0.05 cycles per beat,
				// labelled from 0.4.
				for (; i < 5; i++)
				{
					Point[] pointsx =
					{
						new Point(i * 64 + 50, 0),
						new Point(i * 64 + 50, 280)
					};

					g.DrawLines(p, pointsx);
					double frekv = 0.05*i +0.4;
					string prekresliProx = System.Convert.ToString(frekv);
					g1.DrawString(prekresliProx, drawFont1, Brushes.Black, i * 64 + 50, 283, drawFormat1);
				}
			}
			#endregion
			Graphics g12 = panel1.CreateGraphics();
			Graphics g13 = panel1.CreateGraphics();
			Font drawFont3 = new System.Drawing.Font("Arial", 10);

			g13.DrawString("[", drawFont3, Brushes.Black, 6, 290, drawFormat1);
			g13.DrawString("uV", drawFont1, Brushes.Black, 15, 292, drawFormat1);
			g13.DrawString("2", drawFont2, Brushes.Black, 27, 290, drawFormat1);
			g13.DrawString("]", drawFont3, Brushes.Black, 31, 290, drawFormat1);


			#region Osa y	
			// Full view labels 0..25 every 50 pixels, matching the 10 pixels per unit of
			// prepocetSpektra.
			if (prepochodnota.Count == 128)
			{

				for (i = 0; i < 6; i++)
				{
					Point[] pointsx12 =
						{
					new Point(30, 270 - i * 50),
					new Point(422, 270 - i * 50)
					};

					int mer = i * 5;
					string prekresliProosy = System.Convert.ToString(mer);
					g1.DrawString(prekresliProosy, drawFont1, Brushes.Black, 1, (263 - (i * 50)), drawFormat2);

					g12.DrawLines(p, pointsx12);

				}
			}
			else
			{
				Point[] pointsx12 =
					{
					new Point(30, 270),
					new Point(320, 270)
					};

				double mer1 = 0;
				string prekresliProosy1 = System.Convert.ToString(mer1);
				g1.DrawString(prekresliProosy1, drawFont1, Brushes.Black, 1, (263 ), drawFormat2);

				g12.DrawLines(p, pointsx12);

				// Detail view uses the grid rows built by buttonDetail_Click.
				int j = (prepochodnotaosyy.Count + 1) / 12;
				if (j == 0) j = 1;

				for (i = 0; i < prepochodnotaosyy.Count; i += j)
				{
					{
						Point[] pointsx13 =
						{
							new Point(30, prepochodnotaosyy[i]),
							new Point(320, prepochodnotaosyy[i])
						};

						double skutProne = (double)skuthodnotaosyy[i];
						string prekresliProosy = System.Convert.ToString(skutProne);
						g1.DrawString(prekresliProosy, drawFont1, Brushes.Black, 1, prepochodnotaosyy[i] - 7, drawFormat2);
						g12.DrawLines(p, pointsx13);

					}
				}
			}
			#endregion
			if (prepochodnota.Count == 0) return;
			Graphics g2 = panel1.CreateGraphics();
			int[] spočítejbody = new int[prepochodnota.Count];
			if (prepochodnota.Count == 128)
			{ 
			// Only points 0..77 of the full spectrum are drawn, up to about 0.6 cycles per beat.
			for (i = 0; i < prepochodnota.Count - 1; i++) spočítejbody[i + 1] = spočítejbody[i] + 5;
			for (i = 0; i < 77; i++)
			{
				Point[] vykresli =
				{
					new Point(spočítejbody[i] + 40, prepochodnota[i]),
					new Point(spočítejbody[i + 1] + 40, prepochodnota[i + 1])
				};
				System.Drawing.Pen red = new System.Drawing.Pen(System.Drawing.Color.Red);
				g2.DrawLines(red, vykresli);
			}
			}
			else
			{
				for (i = 0; i < prepochodnota.Count - 1; i++) spočítejbody[i + 1] = spočítejbody[i] + 10;
				for (i = 0; i < prepochodnota.Count - 1; i++)
				{
					Point[] vykresli =
					{
					new Point(spočítejbody[i] + 48, prepochodnota[i]),
					new Point(spočítejbody[i + 1] + 48, prepochodnota[i + 1])
				};
					System.Drawing.Pen red = new System.Drawing.Pen(System.Drawing.Color.Red);
					g2.DrawLines(red, vykresli);
				}
			}
			
		}
	
		public void VypisHodnotValt(double Valt,double k)
		{
			System.Drawing.Graphics g11 = panel1.CreateGraphics();
			System.Drawing.Font drawFont = new System.Drawing.Font("Arial", 10);

			string ValtSt = System.Convert.ToString(Valt);
			g11.DrawString("Valt =", drawFont, Brushes.Black, 425, 20);
			g11.DrawString(ValtSt, drawFont, Brushes.Black, 465, 20);
			g11.DrawString("uV", drawFont, Brushes.Black, 490, 20);

			string ksT = System.Convert.ToString(k);
			g11.DrawString("k =", drawFont, Brushes.Black, 425, 35);
			g11.DrawString(ksT, drawFont, Brushes.Black, 445, 35);
		}
		/// <summary>
		/// Scales MSM values to pixels. A maximum under 2.5 doubles the scale, above 5 halves it,
		/// and the axis labels follow.
		/// </summary>
		private void prepocetValt(double[] Valt2)
		{
			// A curve passed with only its first half filled (the rest zero) still works, since
			// the scan covers all 256 values.
			Collection<float> col2 = new Collection<float>();
			double max = 0;
            double min = 0;

			#region zchova_model_v_delce_dat
			for (int i = 0; i < Valt2.Length;i++ )
			{
				if (max < Valt2[i])
				{ 
					max = Valt2[i];
				}
				
			}

			min = max;
			for (int i = 0; i < Valt2.Length; i++)
			{
				if (min > Valt2[i])
				{
					min = Valt2[i];
				}
			}
			#endregion
			#region zmena_osy
			// Default 50 pixels per unit with labels 0..5; e.g. a maximum of 1.8 switches to 100
			// pixels per unit and labels 0..2.5, so 1.8 sits at row 270 - 180 = 90.
			float k3 = 50;
			double[] osaypopis = new double[] {0	,1	,2	,3,	4	,5 };
			if (max < 2.5)
			{
				k3 = 100;
				for (int i = 0; i < osaypopis.Length; i++) osaypopis[i] = osaypopis[i] * 0.5;
			}
			if (max > 5)
			{
				k3 = 25;
				for (int i = 0; i < osaypopis.Length; i++) osaypopis[i] = osaypopis[i] * 2;
			}
            #endregion
			// Values are clipped at the top of the 270-pixel plot and turned into rows counted
			// from it.
			for (int i = 0; i < 256; i++)
			{
				Valt2[i] = Valt2[i] * k3;
				col2.Add((int)Valt2[i]);
				if (col2[i] > 270) col2[i] = 270;
				col2[i] = 270 - col2[i];
			}
			kresleniValt(col2, osaypopis);
		}

		/// <summary>
		/// Draws the MSM panel right of x = 520 at 3 pixels per window position: grid, labels,
		/// template regions, the measured curve in red and, with the template on, its curve in
		/// blue.
		/// </summary>
		public void kresleniValt(Collection<float> prepocValt,double[] osaypopis)
		{
			System.Drawing.Graphics g = panel1.CreateGraphics();
			System.Drawing.Pen p = new System.Drawing.Pen(System.Drawing.Color.DarkGray);

			System.Drawing.Graphics g1 = panel1.CreateGraphics();
			System.Drawing.Font drawFont1 = new System.Drawing.Font("Arial", 9);
			StringFormat drawFormat1 = new StringFormat();
			drawFormat1.Alignment = StringAlignment.Center;

			StringFormat drawFormat2 = new StringFormat();

			drawFormat2.Alignment = StringAlignment.Near;

			g1.DrawString("Pozice okna [-]", drawFont1, Brushes.Black, 750, 298, drawFormat1);

			System.Drawing.Brush br = new SolidBrush(Color.WhiteSmoke);
			System.Drawing.Graphics g10 = panel1.CreateGraphics();

            // Template regions are shaded from their start beat for their length, 3 pixels per
            // beat.
            if (idealprůb.Checked)
            {
                g10.FillRectangle(br, 520 + (int)pocatek1.Value * 3, 0, (int)delka1.Value * 3, 270);
                if(zoom.Value == 2)g10.FillRectangle(br, 520 + (int)pocatek2.Value * 3, 0, (int)delka2.Value * 3, 270);
            
            }
			
			
			
			
			
			int i = 0;

			// Labels every 20 positions, 60 pixels apart.
			for (; i < 8; i++)
			{
				Point[] pointsx =
					{
						new Point(i * 60 + 520, 0),
						new Point(i * 60 + 520, 280)
					};

				g.DrawLines(p, pointsx);
				double frekv = 20 * i;
				string prekresliProx = System.Convert.ToString(frekv);
				g1.DrawString(prekresliProx, drawFont1, Brushes.Black, i * 60 + 520, 283, drawFormat1);
			}

			Graphics g12 = panel1.CreateGraphics();
			Graphics g13 = panel1.CreateGraphics();
			Font drawFont3 = new System.Drawing.Font("Arial", 10);

			g13.DrawString("Valt", drawFont3, Brushes.Black, 500, 278, drawFormat1);
			g13.DrawString("[uV]", drawFont1, Brushes.Black, 500, 292, drawFormat1);

			i = 0;
			for (; i < 6; i++)
			{
					Point[] pointsx12 =
					{
					new Point(512, 270 - i * 50),
					new Point(950, 270 - i * 50)
					};

					string prekresliProosy = System.Convert.ToString(osaypopis[i]);
					g1.DrawString(prekresliProosy, drawFont1, Brushes.Black, 490, (263 - (i * 50)), drawFormat2);

					g12.DrawLines(p, pointsx12);
			}


			if (prepocValt.Count == 0) return;
			Graphics g2 = panel1.CreateGraphics();

			int[] spočítejbody = new int[prepocValt.Count];
			
			// Only positions 0..127 are drawn; the template half is read at offset 128.
			for (i = 0; i < 127; i++) spočítejbody[i + 1] = spočítejbody[i] + 3;
			for (i = 0; i < 127; i++)
			{
				Point[] vykresli =
				{
					new Point(spočítejbody[i] + 520, (int)prepocValt[i]),
					new Point(spočítejbody[i + 1] + 520, (int)prepocValt[i + 1])
				};
				System.Drawing.Pen red = new System.Drawing.Pen(System.Drawing.Color.Red);
				g2.DrawLines(red, vykresli);
                if (idealprůb.Checked)
                {
                    Point[] vykresli1 =
                    {
					new Point(spočítejbody[i] + 520, (int)prepocValt[i+128]),
					new Point(spočítejbody[i + 1] + 520, (int)prepocValt[i + 129])
				    };
                    System.Drawing.Pen red1 = new System.Drawing.Pen(System.Drawing.Color.Blue);
                    g2.DrawLines(red1, vykresli1);
                
                }
				
				
			}

            // Black lines mark the start and end of each template region.
            if (!idealprůb.Checked) return;

            Point[] vykresli11 =
			{
					new Point(520 + (int)pocatek1.Value * 3,0),
					new Point(520 + (int)pocatek1.Value * 3, 270)
			};

            Point[] vykresli12 =
			{
					new Point(520 + ((int)pocatek1.Value + (int)delka1.Value) * 3, 0),
					new Point(520 + ((int)pocatek1.Value + (int)delka1.Value) * 3, 270)
			};
            System.Drawing.Pen red11 = new System.Drawing.Pen(System.Drawing.Color.Black);
            g2.DrawLines(red11, vykresli11);
            g2.DrawLines(red11, vykresli12);
            if (zoom.Value == 2)
            {
                Point[] vykresli13 =
			    {
					new Point(520 + (int)pocatek2.Value * 3,0),
					new Point(520 + (int)pocatek2.Value * 3, 270)
			    };

                Point[] vykresli14=
			    {
					new Point(520 + ((int)pocatek2.Value + (int)delka2.Value) * 3, 0),
					new Point(520 + ((int)pocatek2.Value + (int)delka2.Value) * 3, 270)
			    };
                System.Drawing.Pen red2 = new System.Drawing.Pen(System.Drawing.Color.Black);
                g2.DrawLines(red2, vykresli13);
                g2.DrawLines(red2, vykresli14);
            }
			

			
		}
		/// <summary>
		/// Scrolling redraws the signal with the new offset; kresleni re-enables Paint at the end.
		/// </summary>
		private void hScrollBar1_Scroll(object sender, ScrollEventArgs e)
		{
			stop = false;
			Refresh();
			kresleni();
		}

		/// <summary>
		/// In the spectral view zoom counts template regions and only redraws; in the signal view
		/// it rescales and keeps the scroll position in proportion.
		/// </summary>
		private void zoom_ValueChanged(object sender, EventArgs e)
		{
			
			// Zoom is locked for a loaded .tws result.
			if (twsfile) return;
			if (spektrum)
			{
				upravaspekter();
				buttonOk.Enabled = true;
				stop = false;
				Refresh();
				int delka = trackBar1.Value * 2;
				double[] Valt2 = new double[256];
				for (int i = 0; i < 256; i++)
				{
					Valt2[i] = poleValt2[(delka - 8) / 2, i];

				}
				kresleniSpektr();
				prepocetValt(Valt2);
				stop = true;

			}
			else
			{
				stop = false;
				// Example: value 300 of maximum 1000 is 0.3; with a new maximum of 600 the bar is
				// put at 180.
				double skrol = (hScrollBar1.Maximum > 0) ? (double)hScrollBar1.Value / hScrollBar1.Maximum : 0;
				přepočet();

				if (panel1.Width < prepochodnota.Count)
				{
					hScrollBar1.Maximum = prepochodnota.Count - panel1.Width + 99;

				}
				else
				{

					hScrollBar1.Maximum = 0;
					c = 0;
					hScrollBar1.Visible = false;
				}

				hScrollBar1.Value = (int)(hScrollBar1.Maximum * skrol);
				c = 0;
				Refresh();
				kresleni();
			}
		}
		/// <summary>
		/// Only in manual mode after QRS detection does a click store its panel-relative x.
		/// </summary>
		private void panel1_MouseClick(object sender, MouseEventArgs e)
		{
			if (!detekceQRS1) return;
			stop = false;
			if (bod == true)
			{
				// Panel-relative x; find128 takes off the 30-pixel margin, adds the scroll offset
				// and multiplies by z to get a sample index.
				x = e.X; //souřadnice x bodu na objektu panel, nikoliv celkové okno!
				Refresh();
				kresleni();
			}
			
		}
		/// <summary>
		/// Toggles manual start mode and relabels the button.
		/// </summary>
		private void rucne_Click(object sender, EventArgs e)
		{
			if (!detekceQRS1) return;
			stop = false;
			bod = (bod == true) ? false : true;
			rucne.Text = (bod) ? "Automaticky" : "Ručně";
			Refresh();
			kresleni();

		}

		/// <summary>
		/// Picking a rate updates fvz, enables detection once a file is open and re-runs detection
		/// if it was blocked for want of a rate.
		/// </summary>
		private void fvz1_SelectedIndexChanged(object sender, EventArgs e)
		{
			stop = false;
			fvz = float.Parse(fvz1.Text);
			if(výsledek.Text  != "") filtrace2.Enabled = true;
			if (tepováfrek.Text == "Není zadaná vzorkovací frekvence!")detekceQRS();
			
			
			Refresh();
			kresleni();
		}
		/// <summary>
		/// Runs the spectral stage with the analysis controls locked and unlocks them afterwards,
		/// enabling the result save.
		/// </summary>
		private void spektral_Click(object sender, EventArgs e)
		{
			stop = false;
            prepochodnota.Clear();
			// The saved spectral zoom is restored first so the second template region shows when
			// two were saved.
			if (save[6] > 0) zoom.Value = save[6];
			
			if (zoom.Value == 2)
			{
				delka2.Visible = true;
				pocatek2.Visible = true;
			}
			detekceST.Enabled = false;
			buttonOk.Enabled = true;
			if (ModSpekt.Checked)
			{
				trackBar1.Visible = true;
				label3.Visible = true;
				label4.Visible = true;
				label5.Visible = true;
				label6.Visible = true;
				label7.Visible = true;
				
                if (idealprůb.Checked)
                {
                   buttonOk.Visible = true;
                }
			}
			spektral.Enabled = false;
			trackBar1.Enabled = false;	
			filtrace2.Enabled = false;
			kladna.Enabled = false;
			zaporna.Enabled = false;
			buttonOk.Enabled = false;
			spektr();
			buttonOk.Enabled = true;
			buttonDetail.Visible = true;
			buttonZpet.Visible = false;
			trackBar1.Enabled = true;
			filtrace2.Enabled = true;
			kladna.Enabled = true;
			zaporna.Enabled = true;
			uložitVýsledekToolStripMenuItem.Enabled = true;

			stop = true;
		}


		/// <summary>
		/// Whole pipeline from the menu: QRS detection, ST detection and, when ST detection
		/// succeeded (which shows the spectral button), the spectrum.
		/// </summary>
		private void toolStripMenuItem12_Click(object sender, System.EventArgs e)
		{
			if (graf)
			{
				if (fvz1.Text == "")
				{
					ikona = true;
					iko = SystemIcons.Warning;
					kresleni();
					tepováfrek.Text += "Není zadaná vzorkovací frekvence!";
				}
				else
				{
					startQRS();
					detekceSTcel();
					if (spektral.Visible) spektr();
					if (ModSpekt.Checked)
					{
						trackBar1.Visible = true;
						label3.Visible = true;
						label4.Visible = true;
						label5.Visible = true;
						label6.Visible = true;
						label7.Visible = true;
					}
				}
			}
		}
		
		/// <summary>
		/// The item has no CheckOnClick, so this handler flips it: switching on recomputes
		/// everything once a T-peak list exists, switching off hides the MSM controls and redraws
		/// the spectrum alone.
		/// </summary>
		private void ModSpekt_Click(object sender, EventArgs e)
		{
			
			if (!ModSpekt.Checked)
			{
				ModSpekt.Checked = true;
				if (poziceST.Count != 0)
				{
					trackBar1.Visible = true;
					label3.Visible = true;
					label4.Visible = true;
					label5.Visible = true;
					label6.Visible = true;
					label7.Visible = true;
					if (idealprůb.Checked) buttonOk.Visible = true;
					Refresh();
					upravaspekter();
					spektr();
				}
			}
			else if (ModSpekt.Checked)
			{
				ModSpekt.Checked = false;
				trackBar1.Visible = false;
				label3.Visible = false;
				label4.Visible = false;
				label5.Visible = false;
				label6.Visible = false;
				label7.Visible = false;
				odmaz();
				tepováfrek.Text = "";
				if (poziceST.Count == 0) return;
				zoom.Visible = false;
				label2.Visible = false;
				fvz1.Visible = false;
				label1.Visible = false;
				Refresh();
				kresleniSpektr();
		
			}
		}
        /// <summary>
        /// Transient and permanent simulation exclude each other; either change recomputes the
        /// spectrum if it is shown.
        /// </summary>
        private void toolStripPrechodna_Click(object sender, EventArgs e)
        {
            if (toolStripPrechodna.Checked)
            {
                toolStripPrechodna.Checked = false;
            }
            else
            {
                toolStripTrvala.Checked = false;
                toolStripPrechodna.Checked = true;
            }
            if (spektrum)
            {
                buttonDetail.Visible = false;
                buttonZpet.Visible = false;
                spektral.Enabled = false;
                trackBar1.Enabled = false;
                filtrace2.Enabled = false;
                kladna.Enabled = false;
                zaporna.Enabled = false;
                spektr();
                buttonDetail.Visible = true;
                buttonZpet.Visible = false;
                trackBar1.Enabled = true;
                filtrace2.Enabled = true;
                kladna.Enabled = true;
                zaporna.Enabled = true;
                buttonDetail.Visible = true;
            }
        }
		private void toolStripTrvala_Click(object sender, EventArgs e)
		{
			if (toolStripTrvala.Checked) toolStripTrvala.Checked = false;
			else
			{
                toolStripTrvala.Checked = true;
                toolStripPrechodna.Checked = false;
			}
			if(spektrum)
			{ 
				buttonDetail.Visible = false;
				buttonZpet.Visible = false;
				spektral.Enabled = false;
				trackBar1.Enabled = false;	
				filtrace2.Enabled = false;
				kladna.Enabled = false;
				zaporna.Enabled = false;
				spektr();
				buttonDetail.Visible = true;
				buttonZpet.Visible = false;
				trackBar1.Enabled = true;
				filtrace2.Enabled = true;
				kladna.Enabled = true;
				zaporna.Enabled = true;
				buttonDetail.Visible = true;
			}
		}
		/// <summary>
		/// CheckOnClick has already flipped the item when this runs, so Checked is the new state.
		/// </summary>
		private void idealprůb_Click(object sender, EventArgs e)
		{
			// Turning the template on shows its controls and redraws the stored row; the template
			// half is filled only after the Ok button.
			if (idealprůb.Checked)
			{
				if (save[6] > 0) zoom.Value = save[6];
				if (zoom.Value == 2)
				{
					delka2.Visible = true;
					pocatek2.Visible = true;
				}
				buttonOk.Enabled = true;
				if (!ModSpekt.Checked) return;

				if (!trackBar1.Visible) return;
				label1.Visible = false;
				zoom.Visible = true;
				zoom.Maximum = 2;
				label2.Text = "Počet alternaci";
				label2.Visible = true;
				buttonOk.Visible = true;
				labelDelkaalt.Visible = true;
				labelpocalt.Visible = true;

				pocatek1.Visible = true;
				delka1.Visible = true;
				buttonDetail.Visible = true;
				buttonZpet.Visible = false;

				Refresh();
				int delka = trackBar1.Value * 2;
				double[] Valt2 = new double[256];
				for (int i = 0; i < 256; i++)
				{
					Valt2[i] = poleValt2[(delka - 8) / 2, i];

				}
				kresleniSpektr();
				prepocetValt(Valt2);

			}
			if (!idealprůb.Checked)
			{
				if (spektrum)
				{
					odmaz();
					zoom.Visible = false;
					label2.Visible = false;
					buttonDetail.Visible = true;
					buttonZpet.Visible = false;
					upravaspekter();
					Refresh();
					int delka = trackBar1.Value * 2;
					double[] Valt2 = new double[256];
					// Turning it off shows only the measured half; the rest of the array stays
					// zero.
					for (int i = 0; i < 128; i++)
					{
						Valt2[i] = poleValt2[(delka - 8) / 2, i];

					}
					kresleniSpektr();
					prepocetValt(Valt2);

					
				}
				else odmaz();
			
			}
		}
		/// <summary>
		/// Restores the signal-view layout: zoom back to 1..6 labelled Zoom and the template
		/// controls hidden.
		/// </summary>
		private void odmaz()
		{
			filtrace2.Visible = true;
			if (hlav.Count == 0)
			{
				fvz1.Visible = true;
				label1.Visible = true;
			}
			pocatek1.Enabled = true;
			pocatek2.Enabled = true;
			delka1.Enabled = true;
			delka2.Enabled = true;
			zoom.Enabled = true;
			detekceST.Visible = true;
			label2.Visible = true;
			label2.Text = "Zoom";
			zoom.Maximum = 6;
			zoom.Visible = true;
			buttonOk.Visible = false;
			labelpocalt.Visible = false;
			labelDelkaalt.Visible = false;
			pocatek1.Visible = false;
			pocatek2.Visible = false;
			delka1.Visible = false;
			delka2.Visible = false;
			label3.Visible = false;
			tepováfrek.Text = "";
		}
		/// <summary>
		/// Computes the template half of every MSM row with the controls locked; idealTWA is on
		/// only around this call.
		/// </summary>
		private void buttonOk_Click(object sender, EventArgs e)
		{
			stop = false;
			Refresh();
			int delka = trackBar1.Value * 2;
			double[] Valt2 = new double[256];
			buttonOk.Enabled = false;
			kresleniSpektr();
			spektral.Enabled = false;
			trackBar1.Enabled = false;
			filtrace2.Enabled = false;
			kladna.Enabled = false;
			zaporna.Enabled = false;
			zoom.Enabled = false;
			pocatek1.Enabled = false;
			pocatek2.Enabled = false;
			delka1.Enabled = false;
			delka2.Enabled = false;
			buttonZpet.Visible = false;
			buttonDetail.Visible = false;
			idealTWA = true;
			MSM();
			idealTWA = false;

			buttonDetail.Visible = true;
			trackBar1.Enabled = true;
			filtrace2.Enabled = true;
			kladna.Enabled = true;
			zaporna.Enabled = true;
			zoom.Enabled = true;
			pocatek1.Enabled = true;
			pocatek2.Enabled = true;
			delka1.Enabled = true;
			delka2.Enabled = true;
			stop = true;
		}
		/// <summary>
		/// Shows a zoom of spectrum bins 51..77 around the alternans bin, scaled so zero sits on
		/// the bottom row 270.
		/// </summary>
		private void buttonDetail_Click(object sender, EventArgs e)
		{
			prepochodnota.Clear();	
			Collection<float> col2 = new Collection<float>();

			int i = 51;
            for (; i < 78; i++)
            {
                col2.Add(prepochodnotanem[i]);
            }
            
           

			// An extra zero is appended so the shift computed below can put zero on row 270; it is
			// removed after scaling.
			col2.Add(0);
			double max = 0;
			i = 0;
			for (; i < col2.Count; i++)
			{
				if (max < col2[i])
				{
					max = col2[i];
				}
			}
			decimal kz = (decimal)max;
			decimal k = 0;
			if (kz > 0)
			{
				// Scale is int(11.2 / max), at least 1, times 25 pixels per unit; e.g. max 2 gives
				// 5 * 25 = 125 px per unit, zero at row 260, so the shift is 10.
				k = (decimal)11.2 / kz;
			}
			//kvůli rozsahu signálu
			if (k < 1) //Kquli rozsahu signálu a určení parametru "k"
			{
	
				k = 1;
			}
			i = 0;
			decimal prekresli;
			for (; i < col2.Count; i++)
			{
				prekresli = (decimal)max - (decimal)col2[i];
				prekresli = prekresli * (int)k * 25;
				prepochodnota.Add((int)prekresli + 10);
			}
	
			int vyska = 270-prepochodnota[27];
			i = 0;
			for (; i < col2.Count; i++)
			{
				prepochodnota[i] = prepochodnota[i] + vyska;
			}
				
				prepochodnotaosyy.Clear();
				skuthodnotaosyy.Clear();
				
				// Grid labels start at 1.1 times the maximum rounded down to 0.1 and step by 0.1.
				decimal uosa = (decimal)(max * 1.1) * 10;
				uosa = (int)uosa;
				uosa = uosa * 10;
				uosa = uosa / 100;
				i = 0;
				while (i < 270)
				{
					decimal prekresliosa = (decimal)max - (decimal)uosa;
					prekresliosa = prekresliosa * (int)k * 25;
					//prepočet jako u předešlého prekresli
					prepochodnotaosyy.Add((int)prekresliosa + 10 + vyska);
					skuthodnotaosyy.Add(uosa);
					uosa = uosa - (decimal)0.1;
					i = (int)prekresliosa + 10 + vyska;
				}


				prepochodnota.RemoveAt(27);
				Refresh();
				kresleniSpektr();
				buttonDetail.Visible = false;
				buttonZpet.Visible = true;
				if (!ModSpekt.Checked) return;
				int delka = trackBar1.Value * 2;
				double[] Valt2 = new double[256];
				for (i = 0; i < 256; i++)
				{
					Valt2[i] = poleValt2[(delka - 8) / 2, i];

				}
				prepocetValt(Valt2);
		}
		/// <summary>
		/// Leaves the detail view: a .tws result is rebuilt from prepochodnotanem, otherwise the
		/// spectrum is recomputed.
		/// </summary>
		private void buttonZpet_Click(object sender, EventArgs e)
		{
			buttonDetail.Visible = true;
			buttonZpet.Visible = false;

		
			prepochodnota.Clear();
			if (twsfile)
			{
				for (int i = 0; i < 128; i++)
				{
					prepochodnota.Add((int)(prepochodnotanem[i]*10));
					if (prepochodnota[i] > 270) prepochodnota[i] = 270;
					prepochodnota[i] = 270 - prepochodnota[i];
				}
				int delka = trackBar1.Value * 2;
				double[] Valt2 = new double[256];
				for (int i = 0; i < 256; i++)
				{
					Valt2[i] = poleValt2[(delka - 8) / 2, i];

				}
				Refresh();
				kresleniSpektr();
				if (!ModSpekt.Checked) return;
				prepocetValt(Valt2);
	
			}

			else if (!ModSpekt.Checked)
			{
				spektr();
			
			}
			else
			{
				// MSM is switched off around spektr so it does not recompute all 13 windows; the
				// stored curve is then redrawn with the header text rebuilt.
				ModSpekt.Checked = false;
				spektr();
				ModSpekt.Checked = true;
				tepováfrek.Text = "Valt=" + ValtSpekt + "uV";
				if (ModSpekt.Checked)
				{
					tepováfrek.Text += "     MSM - délka okna: " + (trackBar1.Value * 2);
				}

				tepováfrek.Text += "\n";
				tepováfrek.Text += "k=" + k;
				int delka = trackBar1.Value * 2;
				double[] Valt2 = new double[256];
				for (int i = 0; i < 256; i++)
				{
					Valt2[i] = poleValt2[(delka - 8) / 2, i];

				}
				prepocetValt(Valt2);
			}

		}
		/// <summary>
		/// Keeps region 1 inside the block: length maximum is 127 minus the start, e.g. start 100
		/// allows 27; the hidden check ignores values set while loading.
		/// </summary>
		private void pocatek1_ValueChanged(object sender, EventArgs e)
		{
			if (!pocatek1.Visible) return;
			delka1.Maximum = 127 - pocatek1.Value;
			buttonOk.Enabled = true;
			stop = false;
			Refresh();
			int delka = trackBar1.Value * 2;
			double[] Valt2 = new double[256];
			for (int i = 0; i < 256; i++)
			{
				Valt2[i] = poleValt2[(delka - 8) / 2, i];

			}
			kresleniSpektr();
			prepocetValt(Valt2);
			stop = true;
		}
		private void pocatek2_ValueChanged(object sender, EventArgs e)
		{
			if (!pocatek2.Visible) return;
			delka2.Maximum = 127 - pocatek2.Value;
			buttonOk.Enabled = true;
			stop = false;
			Refresh();
			int delka = trackBar1.Value * 2;
			double[] Valt2 = new double[256];
			for (int i = 0; i < 256; i++)
			{
				Valt2[i] = poleValt2[(delka - 8) / 2, i];

			}
			kresleniSpektr();
			prepocetValt(Valt2);
			stop = true;
		}

		/// <summary>
		/// Length changes only redraw and enable Ok; the template is recomputed on Ok.
		/// </summary>
		private void delka1_ValueChanged(object sender, EventArgs e)
		{
			if (!delka1.Visible) return;
			buttonOk.Enabled = true;
			stop = false;
			Refresh();
			int delka = trackBar1.Value * 2;
			double[] Valt2 = new double[256];
			for (int i = 0; i < 256; i++)
			{
				Valt2[i] = poleValt2[(delka - 8) / 2, i];

			}
			kresleniSpektr();
			prepocetValt(Valt2);
			stop = true;
		}
		private void delka2_ValueChanged(object sender, EventArgs e)
		{
			if (!delka2.Visible) return;
			buttonOk.Enabled = true;
			stop = false;
			Refresh();
			int delka = trackBar1.Value * 2;
			double[] Valt2 = new double[256];
			for (int i = 0; i < 256; i++)
			{
				Valt2[i] = poleValt2[(delka - 8) / 2, i];

			}
			kresleniSpektr();
			prepocetValt(Valt2);
			stop = true;
		}
		/// <summary>
		/// Opens the filter dialog with the path of the settings file.
		/// </summary>
		private void Filtr_Click(object sender, EventArgs e)
		{
			Form2 form = new Form2(jmeno);

			form.ShowDialog();
		}

		/// <summary>
		/// AutoCheck is off, so these handlers make the two polarity choices exclusive while still
		/// allowing neither.
		/// </summary>
		private void kladna_Click(object sender, EventArgs e)
		{
			
			if (kladna.Checked == false)
			{
				kladna.Checked = true;
				if(zaporna.Checked == true) zaporna.Checked = false;
			}
			else if (kladna.Checked == true ) kladna.Checked = false;
		}

		private void zaporna_Click(object sender, EventArgs e)
		{
			if (zaporna.Checked == false)
			{
				zaporna.Checked = true;
				if (kladna.Checked == true) kladna.Checked = false;
			}
			else if (zaporna.Checked == true) zaporna.Checked = false;
		}
        /// <summary>
        /// Re-reads save.dta into save, overwrites the entries for the current view and writes all
        /// 22 values back, so entries this view does not touch, such as the band edges, are kept.
        /// </summary>
        private void uložNastaveníToolStripMenuItem_Click(object sender, EventArgs e)
        {
			
			// Signal view saves zoom, simulation flags, window size and threshold.
			if (!spektrum)
			{
				FileStream fs = new FileStream(jmeno, FileMode.OpenOrCreate);
				BinaryReader _BinaryReader = new BinaryReader(fs);
				int i;
				
				try
				{
					// Zde se načítají zatím bez formátu,protože program dole nezačíná od 0	
					i = 0;
					while (true)
					{

						save[i] = _BinaryReader.ReadInt32();

						i++;


					}
				}
				catch (EndOfStreamException)
				{
					_BinaryReader.Close();
				}

				// Create truncates the file, so the whole array is written again.
				FileStream fs1 = new FileStream(jmeno, FileMode.Create);
				BinaryWriter _BinaryWriter = new BinaryWriter(fs1);
		
				save[2] = (int)zoom.Value;
				if (!ModSpekt.Checked) save[3] = 1;
				else save[3] = 0;
				if (idealprůb.Checked) save[4] = 1;
				else save[4] = 0;
				if (toolStripTrvala.Checked) save[5] = 1;
				else save[5] = 0;
                if (toolStripPrechodna.Checked) save[15] = 1;
                else save[15] = 0;

                if (WindowState == FormWindowState.Maximized) save[11] = 1;
                else
                {
                    save[11] = 0;
                    save[12] = Width;
                    save[13] = Height;
                }
				
                if (prah.Text == "20" || prah.Text == "25" || prah.Text == "30" || prah.Text == "35" || prah.Text == "40" || prah.Text == "45" || prah.Text == "50")
                {

                }
                else prah.Text = "30";
                save[16] =Convert.ToInt32(prah.Text);
				
				i = 0;
				for(; i < save.Length; i++)
				{
					_BinaryWriter.Write(save[i]);
				}
				
				_BinaryWriter.Close();
			}
			// Spectral view saves the spectral zoom and template regions instead of the signal
			// zoom and threshold.
			if(spektrum)
			{
				this.Name = null;
				FileStream fs = new FileStream(jmeno, FileMode.OpenOrCreate);
				BinaryReader _BinaryReader = new BinaryReader(fs);
				int i;
				
				try
				{
					// Zde se načítají zatím bez formátu,protože program dole nezačíná od 0	
					i = 0;
					while (true)
					{

						save[i] = _BinaryReader.ReadInt32();

						i++;


					}
				}
				catch (EndOfStreamException)
				{
					_BinaryReader.Close();
				}

				FileStream fs1 = new FileStream(jmeno, FileMode.Create);
				BinaryWriter _BinaryWriter = new BinaryWriter(fs1);
				save[6] = (int)zoom.Value;
				save[7] = (int)pocatek1.Value;
				save[8] = (int)pocatek2.Value;
				save[9] = (int)delka1.Value;
				save[10] = (int)delka2.Value;

				if (!ModSpekt.Checked) save[3] = 1;
				else save[3] = 0;
				if (idealprůb.Checked) save[4] = 1;
				else save[4] = 0;
				if (toolStripTrvala.Checked) save[5] = 1;
				else save[5] = 0;
                if (toolStripPrechodna.Checked) save[15] = 1;
                else save[15] = 0;

				if (WindowState == FormWindowState.Maximized) save[11] = 1;
				else
				{
					save[11] = 0;
					save[12] = Width;
					save[13] = Height;
				}
				i = 0;
				for(; i < save.Length; i++)
				{
					_BinaryWriter.Write(save[i]);
				}
				
				_BinaryWriter.Close();
			}
        }

        /// <summary>
        /// Resets the window and menus to defaults and rewrites save.dta keeping only the two band
        /// edges; the other entries become zero, meaning unset.
        /// </summary>
        private void původníNastaveníToolStripMenuItem_Click(object sender, EventArgs e)
        {
			if (System.IO.File.Exists(jmeno))
			{
				FileStream fs = new FileStream(jmeno, FileMode.OpenOrCreate);
				BinaryReader _BinaryReader = new BinaryReader(fs);
				int i;
				
				try
				{
					i = 0;
					while (true)
					{

						save[i] = _BinaryReader.ReadInt32();

						i++;


					}
				}
				catch (EndOfStreamException)
				{
					_BinaryReader.Close();
				}
				ClientSize = new System.Drawing.Size(972, 577);
				WindowState = FormWindowState.Normal;
				ModSpekt.Checked = true;
				idealprůb.Checked = false;
				toolStripTrvala.Checked = false;
                toolStripPrechodna.Checked = false;
				zoom.Value = 1;
				prah.Text = "30";
				FileStream fs1 = new FileStream(jmeno, FileMode.Create);
				BinaryWriter _BinaryWriter = new BinaryWriter(fs1);
				_BinaryWriter.Write(save[0]);
				_BinaryWriter.Write(save[1]);
				
				i = 2;
				for(; i < save.Length; i++)
				{
					_BinaryWriter.Write(0);
				}
				
				_BinaryWriter.Close();
			}
        }

        /// <summary>
        /// Writes the result as 5800 doubles: 0..5631 the 22 MSM rows of 256, 5632 on the spectrum
        /// rows, then flags and values at fixed indices from 5789 to 5799.
        /// </summary>
        private void uložitVýsledekToolStripMenuItem_Click(object sender, EventArgs e)
        {
			SaveFileDialog od = new SaveFileDialog();
			
			od.DefaultExt = ".tws";
			od.Filter = "Twa Files Save (*.tws)|*.tws";
			od.FileName = nazevsouboru;
			if (od.ShowDialog(this) != DialogResult.OK)
				return;
			// Unset entries stay zero, which Otevrenitws reads as off.
			double[] pom2 = new double[5800];
			{
		
				if (ModSpekt.Checked)
				{
					for (int i = 0; i < 22; i++)
					{
						for (int j = 0; j < 256;j++ )
						pom2[j + 256 * i] = poleValt2[i,j];
					}
					pom2[5799] = 1;
				}
				if (idealprůb.Checked)
				{
					pom2[5798] = 1;
					pom2[5797] = (double)pocatek1.Value;
					pom2[5796] = (double)delka1.Value;
					if (zoom.Value == 2)
					{
						pom2[5795] = (double)pocatek2.Value;
						pom2[5794] = (double)delka2.Value;
					}
					pom2[5793] = (double)zoom.Value;
				}
				if (toolStripTrvala.Checked) pom2[5792] = 1;
                if (toolStripPrechodna.Checked) pom2[5789] = 1;
				// The spectrum is stored as pixel rows, not raw values.
				for (int j = 0; j < prepochodnota.Count;j++ )
				pom2[5632 + j] = prepochodnota[j];
				pom2[5791] = k;
				pom2[5790] = ValtSpekt;
  
				FileStream fstws = new FileStream(od.FileName, FileMode.Create);
				BinaryWriter _BWws = new BinaryWriter(fstws);
				for(int i = 0; i < 5800; i++)
				{
					_BWws.Write(pom2[i]);
				}
				_BWws.Close();
			}
        }
		/// <summary>
		/// Rebuilds the view from kotevr: spectrum rows, Valt, k, simulation flags and, if MSM was
		/// saved, all 22 rows and the template settings.
		/// </summary>
		private void Otevrenitws()
		{
				pocatek1.Visible = false;
				pocatek2.Visible = false;
				labelpocalt.Visible = false;
				delka1.Visible = false;
				delka2.Visible = false;
				labelDelkaalt.Visible = false;
                prepochodnotanem.Clear();
				twsfile = true;
				ikona = true;
				iko = SystemIcons.Information;
				for (int i = 0; i < 128; i++)
				{
					prepochodnota.Add((int)kotevr[5632 + i]);
                    // Raw values are recovered by inverting the pixel mapping: row 240 gives (270
                    // - 240) / 10 = 3.0; values clipped at the top come back as 27.
                    prepochodnotanem.Add((270 - (float)kotevr[5632 + i]) / 10);
				}
				buttonDetail.Visible = true;
				k = kotevr[5791];
				ValtSpekt = kotevr[5790];
				Refresh();
				kresleniSpektr();
				if (kotevr[5792] == 1) toolStripTrvala.Checked = true;
                if (kotevr[5789] == 1) toolStripPrechodna.Checked = true;
				// MSM rows and template settings are restored only when the MSM flag was saved.
				if (kotevr[5799] == 1)
				{
					ModSpekt.Checked = true;
					trackBar1.Visible = true;
					label3.Visible = true;
					label4.Visible = true;
					label5.Visible = true;
					label6.Visible = true;
					label7.Visible = true;
					for (int i = 0; i < 22;i++ )
					{
						for (int j = 0; j < 256; j++)
						{
							poleValt2[i, j] = kotevr[j + 256 * i];
						}
					}
					if (kotevr[5798] == 1)
					{
						idealprůb.Checked = true;
						zoom.Visible = true;
						label2.Visible = true;
						zoom.Enabled = false;
						label2.Text = "Počet alternaci";
						pocatek1.Value = (int)kotevr[5797];
						pocatek1.Visible = true;
						pocatek1.Enabled = false;
						labelpocalt.Visible = true;
						delka1.Value = (int)kotevr[5796];
						delka1.Visible = true;
						delka1.Enabled = false;
						labelDelkaalt.Visible = true;
						zoom.Value = (decimal)kotevr[5793];
						if (kotevr[5793] == 2)
						{
							pocatek2.Value = (int)kotevr[5795];
							pocatek2.Visible = true;
							pocatek2.Enabled = false;
							delka2.Value = (int)kotevr[5794];
							delka2.Visible = true;
							delka2.Enabled = false;
						}
					}
					
					// The stored curve for the current track value is drawn like a freshly
					// computed one.
					int delka = trackBar1.Value * 2;
					double[] Valt2 = new double[256];
					for (int i = 0; i < 256; i++)
					{
						Valt2[i] = poleValt2[(delka - 8) / 2, i];

					}
					Refresh();	
					kresleniSpektr();
					prepocetValt(Valt2);

				}
		}
		#endregion
		
	}
}
