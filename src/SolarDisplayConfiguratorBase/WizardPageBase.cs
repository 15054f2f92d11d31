/*
 * A base wizard-page form whose instances link into a doubly linked chain through PrevPage and
 * NextPage. Forward links are built by SetPageChain, which raises RequestNextPage for each page
 * type; whichever handler answers sets NextPage. The Back, Next and Cancel buttons only raise
 * events or close the form, so whatever hosts the pages does the actual switching. The left column
 * shows a window of up to six step names around the current page. The title, logo, label colours,
 * help file, about dialog and message resources are static, so every page shares them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using SolarDisplayConfiguratorBase.DOALibrary;

namespace SolarDisplayConfiguratorBase
{
    public class WizardPageBase : Form
    {
        /// <summary>
        /// Read after InitializeComponent so it holds the caption from resources; it is put back
        /// whenever a page is shown that is not the finish page.
        /// </summary>
        private readonly string _buttonNextText;

        /// <summary>
        /// Holds the six step labels in display order, filled by InitStepLabelList; UpdateStepLabel
        /// addresses them by slot number.
        /// </summary>
        protected List<DOATransparentLabel> _stepLabel = new List<DOATransparentLabel>();

        public delegate void CloseAllPagesEventHandler(object sender, EventArgs e);

        public delegate void RequestNextPageEventHandler(object sender, NextPageEventArgs e);

        public delegate void ShowNextPageEventHandler(object sender, EventArgs e);

        public delegate void ShowPrevPageEventHandler(object sender, EventArgs e);

        private static Image _logo;

        private static AboutDialog _aboutDlg;
        protected static ResourceManager _rmMessage;

        private WizardPageBase _nextPage;
        protected string _stepName;
        private Color SEPERATOR_COLOR1 = Color.FromArgb(136, 136, 136);
        private Color SEPERATOR_COLOR2 = Color.FromArgb(255, 255, 255);

        private IContainer components;
        protected Button buttonCancel;
        private Button buttonInfo;
        private Button buttonHelp;
        private DoubleBufferedPanel panelTop;
        private DoubleBufferedPanel panelBottomSeparator;
        private DoubleBufferedPanel panelTopSeparator;
        private DoubleBufferedPanel panelLeft;
        private DoubleBufferedPanel panelLeftSeparator;
        protected DoubleBufferedPanel panelPage;
        protected ErrorProvider errorProvider;
        protected ToolTip toolTip;
        protected Button buttonNext;
        protected Button buttonBack;
        private DOATransparentLabel labelStep1;
        private DOATransparentLabel labelStep4;
        private DOATransparentLabel labelStep3;
        private DOATransparentLabel labelStep2;
        private DOATransparentLabel labelStep6;
        private DOATransparentLabel labelStep5;
        private Label labelFinish;
        protected DoubleBufferedPanel panelBottom;

        /// <summary>
        /// Runs before any page exists. Changes made later to these colours and opacities show only
        /// when a page next calls UpdateStepLabel.
        /// </summary>
        static WizardPageBase()
        {
            StepLabelActiveColor = Color.FromArgb(204, 228, 247);
            StepLabelColor = Color.FromArgb(204, 228, 247);
            StepLabelOpacity = 50;
            StepLabelActiveOpacity = 150;
            Title = "Pelmeto SolarDisplayConfigurator";
            HelpFile = "help.pdf";
        }

        /// <summary>
        /// InitializeComponent must run first: the step labels and buttonNext are null until it
        /// creates them.
        /// </summary>
        public WizardPageBase()
        {
            InitializeComponent();
            InitStepLabelList();
            _buttonNextText = buttonNext.Text;
        }

        /// <summary>
        /// Only this constructor turns on FireCloseAllPages, so a page built without a step name
        /// raises no CloseAllPages when it closes.
        /// </summary>
        public WizardPageBase(string stepName)
            : this()
        {
            Text = Title;
            _stepName = stepName;
            FireCloseAllPages = true;
        }

        public static string Title { get; set; }

        public static Image Logo
        {
            get => _logo;
            set => _logo = value;
        }

        public static Color StepLabelActiveColor { get; set; }

        public static Color StepLabelColor { get; set; }

        public static int StepLabelActiveOpacity { get; set; }

        public static int StepLabelOpacity { get; set; }

        public static string HelpFile { get; set; }

        public static AboutDialog AboutDialog
        {
            get => _aboutDlg;
            set => _aboutDlg = value;
        }

        public static ResourceManager ResManagerMessage
        {
            get => _rmMessage;
            set => _rmMessage = value;
        }

        public WizardPageBase NextPage
        {
            get => _nextPage;
            set
            {
                _nextPage = value;
            }
        }

        public WizardPageBase PrevPage { get; set; }

        public bool FireCloseAllPages { get; set; }

        public string StepName
        {
            get => _stepName;
            set => _stepName = value;
        }

        public bool FinishPage { get; set; }

        /// <summary>
        /// Changed only by SetPageValid.
        /// </summary>
        public bool IsPageValid { get; private set; }

        public event ShowNextPageEventHandler ShowNextPage;

        public event ShowPrevPageEventHandler ShowPrevPage;

        public event CloseAllPagesEventHandler CloseAllPages;

        public event RequestNextPageEventHandler RequestNextPage;

        /// <summary>
        /// Builds the chain by recursion. For types [A,B,C] started at index 0 on page P, P asks
        /// for A; if a handler sets P.NextPage, that page continues with index 1 and PrevPage P,
        /// and so on. When the index reaches the array length, the page only resets its links and
        /// flags. Labels are refreshed after the recursive call returns, so each earlier page
        /// already sees the whole tail.
        /// </summary>
        public virtual void SetPageChain(Type[] pageChainNextPage, int indexNext,
            WizardPageBase prevPage, Type finishPage)
        {
            if (indexNext < 0)
                throw new ArgumentOutOfRangeException("index");

            PrevPage = prevPage;
            // Cleared before the request so that a link from an earlier chain is not kept when no
            // handler supplies a page.
            NextPage = null;
            FinishPage = false;
            if (finishPage != null && finishPage == GetType())
                FinishPage = true;

            // With no type list the page ends the chain; its labels come from the backward links
            // alone.
            if (pageChainNextPage == null)
            {
                UpdateStepLabel();
                return;
            }

            if (indexNext < pageChainNextPage.Length)
            {
                OnRequestNextPage(new NextPageEventArgs(pageChainNextPage[indexNext], false));
                if (NextPage != null)
                    NextPage.SetPageChain(pageChainNextPage, ++indexNext, this, finishPage);

                UpdateStepLabel();
            }
        }

        /// <summary>
        /// Back is enabled only if the page has a predecessor at load time.
        /// </summary>
        protected void WizardPageBase_Load(object sender, EventArgs e)
        {
            buttonBack.Enabled = PrevPage != null;
        }

        /// <summary>
        /// The text of labelFinish is used as the Next caption on the finish page.
        /// </summary>
        private void WizardPageBase_VisibleChanged(object sender, EventArgs e)
        {
            //Process last (finish) label separately
            if (Visible)
            {
                if (FinishPage)
                    buttonNext.Text = labelFinish.Text;
                else
                    buttonNext.Text = _buttonNextText;
            }
        }

        private void InitStepLabelList()
        {
            _stepLabel.Add(labelStep1);
            _stepLabel.Add(labelStep2);
            _stepLabel.Add(labelStep3);
            _stepLabel.Add(labelStep4);
            _stepLabel.Add(labelStep5);
            _stepLabel.Add(labelStep6);
        }

        /// <summary>
        /// Lists every step name from the first page forward and records the position of this page.
        /// For more than six steps it picks the window start so the current page shows with one
        /// earlier step where possible. With 8 steps: at index 1 the start is 1, moved back to 0,
        /// so steps 0–5 show with slot 1 active. At index 2 the start is 2, moved back to 1. At
        /// index 5, 8−6=2 is less than 5, so steps 2–7 show.
        /// </summary>
        public void UpdateStepLabel()
        {
            ClearStepLabel();

            var page = GetFirstPage();

            var stepNameList = new List<string>();
            var index = 0;

            while (page != null)
            {
                // If the forward links from the first page never reach this page, index stays 0.
                if (page == this)
                    index = stepNameList.Count;
                stepNameList.Add(page.StepName);
                page = page.NextPage;
            }

            var from = 0;

            if (stepNameList.Count > _stepLabel.Count)
            {
                if (stepNameList.Count - _stepLabel.Count >= index)
                    from = index;
                else
                    from = stepNameList.Count - _stepLabel.Count;
            }

            if (from == index && index != 0)
                from--;

            var j = 0;
            for (var i = from; i < stepNameList.Count; i++)
            {
                // Stops once all six labels are filled; later steps are not shown.
                if (j >= _stepLabel.Count)
                    break;

                if (i == index)
                {
                    _stepLabel[j].BackColor = StepLabelActiveColor;
                    _stepLabel[j].Opacity = StepLabelActiveOpacity;
                }
                else
                {
                    _stepLabel[j].BackColor = StepLabelColor;
                    _stepLabel[j].Opacity = StepLabelOpacity;
                }

                _stepLabel[j].Caption = stepNameList[i];
                _stepLabel[j].Visible = true;
                j++;
            }
        }

        /// <summary>
        /// Hides every slot first so slots that UpdateStepLabel leaves unfilled stay hidden.
        /// </summary>
        private void ClearStepLabel()
        {
            foreach (var label in _stepLabel)
            {
                label.Visible = false;
                label.BackColor = StepLabelColor;
                label.Opacity = StepLabelOpacity;
                label.Caption = "";
            }
        }

        /// <summary>
        /// Follows PrevPage to the start of the chain and throws if a page is its own predecessor.
        /// </summary>
        private WizardPageBase GetFirstPage()
        {
            var first = this;
            var prev = PrevPage;
            while (prev != null)
            {
                first = prev;
                if (prev == prev.PrevPage)
                    throw new ArgumentException("prevPage == prevPage.PrevPage");

                prev = prev.PrevPage;
            }

            return first;
        }

        #region Paint

        private void panelLeft_Paint(object sender, PaintEventArgs e)
        {
        }

        /// <summary>
        /// Draws the logo at its own size, right-aligned with a 10-pixel margin and centred
        /// vertically. For a 600×80 panel and a 120×40 logo it is placed at (470, 20).
        /// </summary>
        private void panelTop_Paint(object sender, PaintEventArgs e)
        {
            if (_logo == null)
                return;

            var g = e.Graphics;

            var marginr = 10;
            var logoLocation = new Point(panelTop.Width - _logo.Width - marginr, (panelTop.Height - _logo.Height)/2);

            g.DrawImage(_logo, new Rectangle(logoLocation, new Size(_logo.Width, _logo.Height)));
        }

        private void panelPage_Paint(object sender, PaintEventArgs e)
        {
        }

        private void panelBottom_Paint(object sender, PaintEventArgs e)
        {
        }

        private void panelBottomSeparator_Paint(object sender, PaintEventArgs e)
        {
            DrawSeparatorLine(e.Graphics, new Size(panelBottomSeparator.Width, panelBottomSeparator.Height), LinearGradientMode.Horizontal);
        }

        private void panelTopSeparator_Paint(object sender, PaintEventArgs e)
        {
        }

        private void panelLeftSeparator_Paint(object sender, PaintEventArgs e)
        {
            DrawSeparatorLine(e.Graphics, new Size(panelLeftSeparator.Width, panelLeftSeparator.Height), LinearGradientMode.Vertical);
        }

        private void DrawSeparatorLine(Graphics g, Size size, LinearGradientMode gradientMode)
        {
        }

        #endregion

        /// <summary>
        /// Raises ShowNextPage with null arguments; DoNext is not called here.
        /// </summary>
        protected void buttonNext_Click(object sender, EventArgs e)
        {
            OnNextPage(null);
        }

        protected void buttonBack_Click(object sender, EventArgs e)
        {
            OnPrevPage(null);
        }

        protected void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Tries the help file for the current UI language first. If that file is missing it uses
        /// the English name without checking again.
        /// </summary>
        protected void buttonHelp_Click(object sender, EventArgs e)
        {
            var helpFile = Path.Combine(Application.StartupPath, GetLocalizedHelpFile());

            if (!File.Exists(helpFile))
                helpFile = Path.Combine(Application.StartupPath, GetDefaultHelpFile());

            try
            {
                // Mono does not hand a document to the desktop's viewer; on Linux xdg-open does.
                if (Environment.OSVersion.Platform == PlatformID.Unix)
                    Process.Start("xdg-open", "\"" + helpFile + "\"");
                else
                    Process.Start(helpFile);
            }
            catch (Win32Exception)
            {
                // Needs ResManagerMessage to be assigned, because the error text and caption come
                // from it.
                MessageBox.Show(
                    string.Format(_rmMessage.GetString("strErrOpenFile"), helpFile),
                    _rmMessage.GetString("strAppName"), MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Shows the shared about dialog modally with this page as owner, but only if one has been
        /// assigned.
        /// </summary>
        protected void buttonInfo_Click(object sender, EventArgs e)
        {
            if (_aboutDlg != null)
                _aboutDlg.ShowDialog(this);
        }

        private void OnNextPage(EventArgs e)
        {
            if (ShowNextPage != null)
                ShowNextPage(this, e);
        }

        private void OnPrevPage(EventArgs e)
        {
            if (ShowPrevPage != null)
                ShowPrevPage(this, e);
        }

        private void OnCloseAllPages(EventArgs e)
        {
            if (CloseAllPages != null)
                CloseAllPages(this, e);
        }

        protected void OnRequestNextPage(NextPageEventArgs e)
        {
            if (RequestNextPage != null)
                RequestNextPage(this, e);
        }

        /// <summary>
        /// Raises CloseAllPages before the normal closing steps for pages that enabled it.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (FireCloseAllPages)
                OnCloseAllPages(null);

            base.OnFormClosing(e);
        }

        /// <summary>
        /// These error helpers ignore a null control.
        /// </summary>
        protected void SetError(Control control, string error)
        {
            if (control != null)
                errorProvider.SetError(control, error);
        }

        protected void ClearError(Control control)
        {
            if (control != null)
                errorProvider.SetError(control, "");
        }

        /// <summary>
        /// An empty error string counts as no error.
        /// </summary>
        protected bool HasError(Control control)
        {
            if (control == null)
                return false;
            var error = errorProvider.GetError(control);
            return error != null && error != "";
        }

        /// <summary>
        /// Puts the two-letter UI language code before the extension: "help.pdf" with German
        /// becomes "help-de.pdf". A name without exactly one dot, such as "my.help.pdf", is
        /// returned unchanged.
        /// </summary>
        protected string GetLocalizedHelpFile()
        {
            var defHelpFile = HelpFile;
            var curCulture = Thread.CurrentThread.CurrentUICulture;
            var filename = HelpFile.Split('.');
            if (filename.Length == 2)
                defHelpFile = filename[0] + "-" + curCulture.TwoLetterISOLanguageName + "." + filename[1];

            return defHelpFile;
        }

        /// <summary>
        /// Builds the same name pattern with "en" as a fixed language, for example "help-en.pdf".
        /// </summary>
        protected string GetDefaultHelpFile()
        {
            var defHelpFile = HelpFile;
            var filename = HelpFile.Split('.');
            if (filename.Length == 2)
                defHelpFile = filename[0] + "-" + "en" + "." + filename[1];

            return defHelpFile;
        }

        /// <summary>
        /// Overridable hooks that do nothing in the base class; DoNext and DoPrev return true
        /// unless overridden.
        /// </summary>
        public virtual void DoBeforeShow()
        {
        }

        public virtual void UpdateWizardData()
        {
        }

        public virtual bool DoNext()
        {
            return true;
        }

        public virtual bool DoPrev()
        {
            return true;
        }

        /// <summary>
        /// Disabling turns both buttons off. Enabling turns Back on only when a previous page
        /// exists, and Next only when a next page exists or this is the finish page.
        /// </summary>
        protected virtual void EnableNavBtns(bool enable)
        {
            buttonBack.Enabled = enable;
            buttonNext.Enabled = enable;

            if (enable)
            {
                buttonNext.Enabled = NextPage != null || FinishPage;
                buttonBack.Enabled = PrevPage != null;
            }
        }

        /// <summary>
        /// Stores the validity and sets the navigation buttons to match.
        /// </summary>
        public void SetPageValid(bool valid)
        {
            IsPageValid = valid;
            EnableNavBtns(valid);
        }

        /// <summary>
        /// Each page disposes its own components. The shared statics are disposed only when no
        /// other WizardPageBase is left in Application.OpenForms.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // The logo and about dialog are static and shared by all pages, so only the last open
            // page disposes them.
            if (disposing && !Application.OpenForms.OfType<WizardPageBase>().Any(page => page != this))
            {
                if (_aboutDlg != null)
                    _aboutDlg.Dispose();
                if (Logo != null)
                    Logo.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout, with sizes and text applied from resources by control name. The step
        /// labels start with a placeholder caption that UpdateStepLabel replaces. The form is given
        /// an opacity of 0.5 here.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(WizardPageBase));
            errorProvider = new ErrorProvider(components);
            toolTip = new ToolTip(components);
            panelBottom = new DoubleBufferedPanel();
            buttonHelp = new Button();
            buttonInfo = new Button();
            buttonCancel = new Button();
            buttonBack = new Button();
            buttonNext = new Button();
            panelBottomSeparator = new DoubleBufferedPanel();
            panelPage = new DoubleBufferedPanel();
            panelTopSeparator = new DoubleBufferedPanel();
            panelTop = new DoubleBufferedPanel();
            panelLeftSeparator = new DoubleBufferedPanel();
            panelLeft = new DoubleBufferedPanel();
            labelFinish = new Label();
            labelStep6 = new DOATransparentLabel();
            labelStep5 = new DOATransparentLabel();
            labelStep4 = new DOATransparentLabel();
            labelStep3 = new DOATransparentLabel();
            labelStep2 = new DOATransparentLabel();
            labelStep1 = new DOATransparentLabel();
            ((ISupportInitialize)errorProvider).BeginInit();
            panelBottom.SuspendLayout();
            panelLeft.SuspendLayout();
            SuspendLayout();

            // errorProvider
            errorProvider.ContainerControl = this;

            // panelBottom
            panelBottom.BackColor = Color.Transparent;
            panelBottom.Controls.Add(buttonHelp);
            panelBottom.Controls.Add(buttonInfo);
            panelBottom.Controls.Add(buttonCancel);
            panelBottom.Controls.Add(buttonBack);
            panelBottom.Controls.Add(buttonNext);
            resources.ApplyResources(panelBottom, "panelBottom");
            panelBottom.Name = "panelBottom";
            panelBottom.Paint += panelBottom_Paint;

            // buttonHelp
            buttonHelp.BackColor = Color.White;
            buttonHelp.FlatAppearance.BorderColor = Color.LightGray;
            buttonHelp.FlatAppearance.MouseDownBackColor = Color.FromArgb(204, 228, 247);
            buttonHelp.FlatAppearance.MouseOverBackColor = Color.FromArgb(229, 241, 251);
            resources.ApplyResources(buttonHelp, "buttonHelp");
            buttonHelp.Name = "buttonHelp";
            buttonHelp.UseVisualStyleBackColor = false;
            buttonHelp.Click += buttonHelp_Click;

            // buttonInfo
            buttonInfo.BackColor = Color.White;
            buttonInfo.FlatAppearance.BorderColor = Color.LightGray;
            buttonInfo.FlatAppearance.MouseDownBackColor = Color.FromArgb(204, 228, 247);
            buttonInfo.FlatAppearance.MouseOverBackColor = Color.FromArgb(229, 241, 251);
            resources.ApplyResources(buttonInfo, "buttonInfo");
            buttonInfo.Name = "buttonInfo";
            buttonInfo.UseVisualStyleBackColor = false;
            buttonInfo.Click += buttonInfo_Click;

            // buttonCancel
            buttonCancel.BackColor = Color.White;
            buttonCancel.FlatAppearance.BorderColor = Color.LightGray;
            buttonCancel.FlatAppearance.MouseDownBackColor = Color.FromArgb(204, 228, 247);
            buttonCancel.FlatAppearance.MouseOverBackColor = Color.FromArgb(229, 241, 251);
            resources.ApplyResources(buttonCancel, "buttonCancel");
            buttonCancel.Name = "buttonCancel";
            buttonCancel.UseVisualStyleBackColor = false;
            buttonCancel.Click += buttonCancel_Click;

            // buttonBack
            buttonBack.BackColor = Color.White;
            buttonBack.FlatAppearance.BorderColor = Color.LightGray;
            buttonBack.FlatAppearance.MouseDownBackColor = Color.FromArgb(204, 228, 247);
            buttonBack.FlatAppearance.MouseOverBackColor = Color.FromArgb(229, 241, 251);
            resources.ApplyResources(buttonBack, "buttonBack");
            buttonBack.Name = "buttonBack";
            buttonBack.UseVisualStyleBackColor = false;
            buttonBack.Click += buttonBack_Click;

            // buttonNext
            buttonNext.BackColor = Color.White;
            buttonNext.FlatAppearance.BorderColor = Color.LightGray;
            buttonNext.FlatAppearance.MouseDownBackColor = Color.FromArgb(204, 228, 247);
            buttonNext.FlatAppearance.MouseOverBackColor = Color.FromArgb(229, 241, 251);
            resources.ApplyResources(buttonNext, "buttonNext");
            buttonNext.Name = "buttonNext";
            buttonNext.UseVisualStyleBackColor = false;
            buttonNext.Click += buttonNext_Click;

            // panelBottomSeparator
            panelBottomSeparator.BackColor = Color.Gainsboro;
            resources.ApplyResources(panelBottomSeparator, "panelBottomSeparator");
            panelBottomSeparator.Name = "panelBottomSeparator";
            panelBottomSeparator.Paint += panelBottomSeparator_Paint;

            // panelPage
            panelPage.BackColor = Color.Transparent;
            resources.ApplyResources(panelPage, "panelPage");
            panelPage.Name = "panelPage";
            panelPage.Paint += panelPage_Paint;

            // panelTopSeparator
            panelTopSeparator.BackColor = Color.Transparent;
            resources.ApplyResources(panelTopSeparator, "panelTopSeparator");
            panelTopSeparator.Name = "panelTopSeparator";
            panelTopSeparator.Paint += panelTopSeparator_Paint;

            // panelTop
            panelTop.BackColor = Color.Transparent;
            resources.ApplyResources(panelTop, "panelTop");
            panelTop.Name = "panelTop";
            panelTop.Paint += panelTop_Paint;

            // panelLeftSeparator
            panelLeftSeparator.BackColor = Color.Gainsboro;
            resources.ApplyResources(panelLeftSeparator, "panelLeftSeparator");
            panelLeftSeparator.Name = "panelLeftSeparator";
            panelLeftSeparator.Paint += panelLeftSeparator_Paint;

            // panelLeft
            panelLeft.BackColor = Color.Transparent;
            panelLeft.Controls.Add(labelFinish);
            panelLeft.Controls.Add(labelStep6);
            panelLeft.Controls.Add(labelStep5);
            panelLeft.Controls.Add(labelStep4);
            panelLeft.Controls.Add(labelStep3);
            panelLeft.Controls.Add(labelStep2);
            panelLeft.Controls.Add(labelStep1);
            resources.ApplyResources(panelLeft, "panelLeft");
            panelLeft.Name = "panelLeft";
            panelLeft.Paint += panelLeft_Paint;

            // labelFinish
            resources.ApplyResources(labelFinish, "labelFinish");
            labelFinish.Name = "labelFinish";

            // labelStep6
            labelStep6.BackColor = Color.FromArgb(223, 116, 23);
            labelStep6.Caption = "Step1";
            labelStep6.DimmedColor = SystemColors.ControlText;
            resources.ApplyResources(labelStep6, "labelStep6");
            labelStep6.Name = "labelStep6";
            labelStep6.Opacity = 50;
            labelStep6.Radius = 0;

            // labelStep5
            labelStep5.BackColor = Color.FromArgb(223, 116, 23);
            labelStep5.Caption = "Step1";
            labelStep5.DimmedColor = SystemColors.ControlText;
            resources.ApplyResources(labelStep5, "labelStep5");
            labelStep5.Name = "labelStep5";
            labelStep5.Opacity = 50;
            labelStep5.Radius = 0;

            // labelStep4
            labelStep4.BackColor = Color.FromArgb(223, 116, 23);
            labelStep4.Caption = "Step1";
            labelStep4.DimmedColor = SystemColors.ControlText;
            resources.ApplyResources(labelStep4, "labelStep4");
            labelStep4.Name = "labelStep4";
            labelStep4.Opacity = 50;
            labelStep4.Radius = 0;

            // labelStep3
            labelStep3.BackColor = Color.FromArgb(223, 116, 23);
            labelStep3.Caption = "Step1";
            labelStep3.DimmedColor = Color.Black;
            resources.ApplyResources(labelStep3, "labelStep3");
            labelStep3.Name = "labelStep3";
            labelStep3.Opacity = 50;
            labelStep3.Radius = 0;

            // labelStep2
            labelStep2.BackColor = Color.FromArgb(223, 116, 23);
            labelStep2.Caption = "Step1";
            labelStep2.DimmedColor = SystemColors.ControlText;
            resources.ApplyResources(labelStep2, "labelStep2");
            labelStep2.Name = "labelStep2";
            labelStep2.Opacity = 50;
            labelStep2.Radius = 0;

            // labelStep1
            labelStep1.BackColor = Color.FromArgb(223, 116, 23);
            labelStep1.Caption = "Step1";
            labelStep1.DimmedColor = SystemColors.ControlText;
            resources.ApplyResources(labelStep1, "labelStep1");
            labelStep1.Name = "labelStep1";
            labelStep1.Opacity = 50;
            labelStep1.Radius = 0;

            // WizardPageBase
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            Controls.Add(panelBottom);
            Controls.Add(panelBottomSeparator);
            Controls.Add(panelPage);
            Controls.Add(panelTopSeparator);
            Controls.Add(panelTop);
            Controls.Add(panelLeftSeparator);
            Controls.Add(panelLeft);
            DoubleBuffered = true;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            Name = "WizardPageBase";
            Opacity = 0.5;
            Load += WizardPageBase_Load;
            VisibleChanged += WizardPageBase_VisibleChanged;
            ((ISupportInitialize)errorProvider).EndInit();
            panelBottom.ResumeLayout(false);
            panelLeft.ResumeLayout(false);
            panelLeft.PerformLayout();
            ResumeLayout(false);
        }
    }
}
