using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SafetyDisplayConfigurator;
using SafetyDisplayConfigurator.XCAType;
using SolarDisplayConfiguratorBase;

namespace SolarDisplayConfigurator
{
    /// <summary>
    /// Define display page (option ExtReset): per display line the variable type, its source and
    /// the value, filled from the display read before this page. The pages of the other options
    /// derive from this one and offer their own sources. In Value mode only the values are edited.
    /// </summary>
    public class WizPageDefineXCADisp : WizardPageBase
    {
        #region init

        private WizardData _wizardData;
        private DefineXCADispValidator _validator;
        private Label labelTitle;
        private TableLayoutPanel tableLines;
        // One entry per display line, in line order.
        private List<ComboBox> _comboVarType = new List<ComboBox>();
        private List<ComboBox> _comboSource = new List<ComboBox>();
        private List<TextBox> _textValue = new List<TextBox>();

        public WizPageDefineXCADisp(WizardData wizardData, string stepName)
            : base(stepName)
        {
            InitializeComponent();
            _wizardData = wizardData;
            _validator = new DefineXCADispValidator();
        }

        #endregion init

        #region sources

        /// <summary>
        /// Resource key of the source box's tooltip.
        /// </summary>
        protected virtual string SourceToolTip => "strToolTipXCAExtReset";

        /// <summary>
        /// Fills a line's source box: fixed value, variable and the S0 counters 1 and 2 (the
        /// sources XCADisplayTypeConverterV1/V2 read).
        /// </summary>
        protected virtual void AddSourceItems(ComboBox comboSource)
        {
            comboSource.Items.Add(new XCSelectBoxItem(_rmMessage.GetString("strXCASourceFixValue"), (int)XCSelectBoxItem.value.val));
            comboSource.Items.Add(new XCSelectBoxItem(_rmMessage.GetString("strXCASourceVariable"), (int)XCSelectBoxItem.value.var));
            comboSource.Items.Add(new XCSelectBoxItem(_rmMessage.GetString("strXCASourceCounter1"), 1));
            comboSource.Items.Add(new XCSelectBoxItem(_rmMessage.GetString("strXCASourceCounter2"), 2));
        }

        #endregion sources

        private void WizPageDefineXCADisp_VisibleChanged(object sender, EventArgs e)
        {
            // Reloads from the wizard data on every show; edits were written back when the page
            // was left with valid input.
            if (Visible)
            {
                UpdateControlsData();
            }
        }

        public override bool DoNext()
        {
            string err;
            Control errControl;
            if (!ValidateInput(out err, out errControl))
            {
                MessageBox.Show(this, err, _rmMessage.GetString("strAppName"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                errControl.Focus();
                return false;
            }
            return base.DoNext();
        }

        public override bool DoPrev()
        {
            return base.DoPrev();
        }

        /// <summary>
        /// Writes a variable for every line into DisplayType (digits as read) and the line texts
        /// into DisplayData; with invalid input nothing is written.
        /// </summary>
        public override void UpdateWizardData()
        {
            string err;
            Control errControl;
            if (!ValidateInput(out err, out errControl))
            {
                return;
            }

            XCADisplayType dispType = _wizardData.DisplayType;
            for (int i = 0; i < dispType.Lines; i++)
            {
                dispType.AddVariable(GetVarType(i), dispType.GetVariable(i).Digits, i, GetSource(i));
                _wizardData.DisplayData.Add(i, _textValue[i].Text);
            }
        }

        private void UpdateControlsData()
        {
            XCADisplayType dispType = _wizardData.DisplayType;
            bool valueMode = _wizardData.ConfigMode == XCAConfigModeType.Value;

            labelTitle.Text = _rmMessage.GetString(valueMode ? "strStepSetXCAValues" : "strStepDefineXCADisp");
            CreateLines(dispType.Lines);

            for (int i = 0; i < dispType.Lines; i++)
            {
                XCADispVar dispVar = dispType.GetVariable(i);

                _comboVarType[i].SelectedIndex = -1;
                foreach (LocalizedXCAVariableType item in _comboVarType[i].Items)
                {
                    if (item.Variable == dispVar.VarType)
                        _comboVarType[i].SelectedItem = item;
                }

                // A source this option does not offer leaves the box empty, and the page is not left
                // until one is chosen.
                _comboSource[i].SelectedIndex = -1;
                foreach (XCSelectBoxItem item in _comboSource[i].Items)
                {
                    if (item.Value == dispVar.Source)
                        _comboSource[i].SelectedItem = item;
                }

                _textValue[i].Text = _wizardData.DisplayData.Get(i) ?? "";

                _comboVarType[i].Enabled = !valueMode;
                _comboSource[i].Enabled = !valueMode;
            }
        }

        /// <summary>
        /// Builds one row (label, type box, source box, value box) per display line; the rows stay
        /// while the number of lines is the same.
        /// </summary>
        private void CreateLines(int lines)
        {
            if (_textValue.Count == lines)
            {
                return;
            }

            while (tableLines.Controls.Count > 0)
            {
                tableLines.Controls[0].Dispose();
            }
            _comboVarType.Clear();
            _comboSource.Clear();
            _textValue.Clear();

            // One row more than lines: the empty last row takes the space left below.
            tableLines.RowCount = lines + 1;
            for (int i = 0; i < lines; i++)
            {
                Label labelLine = new Label();
                labelLine.AutoSize = true;
                labelLine.Anchor = AnchorStyles.Left;
                labelLine.Text = string.Format(_rmMessage.GetString("strXCALine"), i + 1);

                ComboBox comboVarType = new ComboBox();
                comboVarType.DropDownStyle = ComboBoxStyle.DropDownList;
                comboVarType.DisplayMember = "Name";
                comboVarType.Width = 200;
                comboVarType.DropDownWidth = 260;
                foreach (XCAVariableType varType in Enum.GetValues(typeof(XCAVariableType)))
                {
                    comboVarType.Items.Add(new LocalizedXCAVariableType(varType, _rmMessage));
                }
                toolTip.SetToolTip(comboVarType, _rmMessage.GetString("strToolTipXCAVarLine"));

                ComboBox comboSource = new ComboBox();
                comboSource.DropDownStyle = ComboBoxStyle.DropDownList;
                comboSource.DisplayMember = "Text";
                comboSource.Width = 140;
                AddSourceItems(comboSource);
                toolTip.SetToolTip(comboSource, _rmMessage.GetString(SourceToolTip));

                TextBox textValue = new TextBox();
                textValue.Width = 90;
                toolTip.SetToolTip(textValue, _rmMessage.GetString("strToolTipXCAValueLine"));

                tableLines.Controls.Add(labelLine, 0, i);
                tableLines.Controls.Add(comboVarType, 1, i);
                tableLines.Controls.Add(comboSource, 2, i);
                tableLines.Controls.Add(textValue, 3, i);
                _comboVarType.Add(comboVarType);
                _comboSource.Add(comboSource);
                _textValue.Add(textValue);
            }
        }

        private XCAVariableType GetVarType(int line)
        {
            // Every variable type is in the box, so one is always selected.
            return ((LocalizedXCAVariableType)_comboVarType[line].SelectedItem).Variable;
        }

        private int GetSource(int line)
        {
            // Read once ValidateInput has found a source chosen on the line.
            return ((XCSelectBoxItem)_comboSource[line].SelectedItem).Value;
        }

        /// <summary>
        /// Checks the lines in order and stops at the first error: a variable used on two lines
        /// (not in Value mode, where types are locked), a line without source, then the line's value.
        /// </summary>
        private bool ValidateInput(out string err, out Control errControl)
        {
            XCADisplayType dispType = _wizardData.DisplayType;
            XCAVariableType[] varLine = new XCAVariableType[dispType.Lines];
            for (int i = 0; i < dispType.Lines; i++)
            {
                varLine[i] = GetVarType(i);
            }

            for (int i = 0; i < dispType.Lines; i++)
            {
                errControl = _comboVarType[i];
                if (_wizardData.ConfigMode != XCAConfigModeType.Value && !_validator.ValidateLineVariable(varLine, i))
                {
                    err = _rmMessage.GetString("strErrUserDisplay");
                    return false;
                }

                // A source read from the display that this option does not offer (empty box) is
                // one its converter refuses.
                errControl = _comboSource[i];
                if (_comboSource[i].SelectedItem == null)
                {
                    err = _rmMessage.GetString("strErrUserDisplay");
                    return false;
                }

                errControl = _textValue[i];
                if (!ValidateValue(varLine[i], GetSource(i), dispType.GetVariable(i).Digits, _textValue[i].Text, out err))
                {
                    return false;
                }
            }

            err = "";
            errControl = null;
            return true;
        }

        /// <summary>
        /// A line without variable takes any value; a date line takes a date; a fixed value may be
        /// an integer or a decimal number, every other source takes an integer (the count).
        /// </summary>
        private bool ValidateValue(XCAVariableType varType, int source, int digits, string value, out string err)
        {
            err = "";
            if (varType == XCAVariableType.None)
            {
                return true;
            }

            if (varType == XCAVariableType.AccDateLong || varType == XCAVariableType.AccDateShort ||
                varType == XCAVariableType.AccDateUltraShort)
            {
                return _validator.DateValueValidating(value, digits, varType, out err);
            }

            if (source == (int)XCSelectBoxItem.value.val && _validator.IsFloatValue(value))
            {
                if (!_validator.ValidateValRange(value, digits))
                {
                    err = _rmMessage.GetString("strErrInvalidLineValue");
                    return false;
                }
                return true;
            }

            return _validator.IntValueValidating(value, digits, out err);
        }

        private void InitializeComponent()
        {
            labelTitle = new Label();
            tableLines = new TableLayoutPanel();
            panelPage.SuspendLayout();
            SuspendLayout();
            // 
            // labelTitle
            // 
            labelTitle.AutoSize = true;
            labelTitle.Dock = DockStyle.Top;
            labelTitle.Font = new System.Drawing.Font(Font.FontFamily, 10f, System.Drawing.FontStyle.Bold);
            labelTitle.Padding = new Padding(20, 20, 0, 15);
            labelTitle.Name = "labelTitle";
            // 
            // tableLines
            // 
            tableLines.AutoScroll = true;
            tableLines.ColumnCount = 4;
            tableLines.Dock = DockStyle.Fill;
            tableLines.Padding = new Padding(17, 0, 0, 0);
            tableLines.Name = "tableLines";
            // 
            // panelPage
            // 
            // Added first so it fills the space left below the title.
            panelPage.Controls.Add(tableLines);
            panelPage.Controls.Add(labelTitle);
            // 
            // WizPageDefineXCADisp
            // 
            Name = "WizPageDefineXCADisp";
            VisibleChanged += new EventHandler(WizPageDefineXCADisp_VisibleChanged);
            panelPage.ResumeLayout(false);
            panelPage.PerformLayout();
            ResumeLayout(false);
        }
    }
}
