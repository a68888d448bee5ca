/*
 * Shows the fields of one shapefile feature in a read-only grid whose columns are defined in code,
 * not generated from the data. The constructor builds the controls, turns off automatic columns,
 * then adds eight bound columns, one of them a combo column whose items come from
 * bMapUtils.fillComponentTable. A caller sets FeatureName to title the window and passes a
 * DataTable to setFeatureDetailDS. Only table columns whose names match a column's
 * DataPropertyName are displayed.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace SchemaRegister
{
    /// <summary>
    /// DataGridView window to show the information of each feature in a shapefile.
    /// </summary>
    public class FeatureDetail : Form 
    {

        /// <summary>
        /// Starts as an empty string, so the getter returns a non-null value until a caller assigns
        /// null.
        /// </summary>
        private string _FeatureName = String.Empty;

        public string FeatureName 
        {
            get { return _FeatureName; }
            set
            {
                _FeatureName = value;
                // The caption is rebuilt on every set, replacing the designer's "Feature Detail";
                // for example "Roads" gives "Feature Details [Roads]".
                this.Text = "Feature Details [" + _FeatureName + "]";
            }
        }

        /// <summary>
        /// Holds the Feature Local DataTable containing the information of the actual feature.
        /// </summary>
        private DataTable _dTable;
        /// <summary>
        /// It fills a ComboBoxColumn so a Map Property component can be assigned in the DG for each feature
        /// </summary>
        private void fillComponentCombo(out DataGridViewComboBoxColumn DG)
        {

            ArrayList myFields = new ArrayList();
            bMapUtils bMapUtils = new bMapUtils();
            // The column is created before the try, so the out parameter is always assigned and
            // the caller gets a usable, possibly empty, column even when filling fails.
            DG = new DataGridViewComboBoxColumn();
            try
            {
                DG.Items.Clear();

                myFields = bMapUtils.fillComponentTable();

                // A null list from fillComponentTable leaves the column with no items, without an
                // error.
                if (myFields != null)
                {
                    // The foreach casts each element to string, so a non-string element throws, is
                    // caught below, and leaves only the items added before it.
                    foreach (string str in myFields)
                    {
                        DG.Items.Add(str);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are reported in a message box rather than rethrown, so the constructor
                // goes on to add the remaining columns.
                MessageBox.Show(ex.Message.ToString(), "Warning");
            }
            finally
            {
                myFields = null;
                bMapUtils = null;
            }

        }
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel1;
        private jsDataGridView dgFeatureDetail;
        private System.Windows.Forms.Button cmdOk;
        /// <summary>
        /// Initializes the DataGridView by generating columns and configuring certain characteristics like: Columns ReadOnly, combobox dropdown style, etc.
        /// </summary>
        private void InitializeFeatureDetail()
        {

            // Columns are added in display order; if one step throws, the warning is shown and the
            // grid keeps only the columns added before the failure.
            try
            {
                DataGridViewTextBoxColumn DG1 = new DataGridViewTextBoxColumn();
                DG1.DataPropertyName = "FieldName";
                DG1.HeaderText = "Field Name";
                DG1.Name = "colFieldName";
                DG1.ToolTipText = "Field Name";
                DG1.Visible = true;
                DG1.ReadOnly = true;
                dgFeatureDetail.Columns.Add(DG1);
                DG1 = null;

                DataGridViewTextBoxColumn DG2 = new DataGridViewTextBoxColumn();
                DG2.DataPropertyName = "ClassID";
                DG2.HeaderText = "ClassID";
                DG2.Name = "colClassID";
                DG2.ToolTipText = "Class ID";
                // ClassID is bound but hidden, so its value stays in each grid row without being
                // shown to the user.
                DG2.Visible = false;
                DG2.ReadOnly = true;
                dgFeatureDetail.Columns.Add(DG2);
                DG2 = null;

                DataGridViewTextBoxColumn DG3 = new DataGridViewTextBoxColumn();
                DG3.DataPropertyName = "FieldType";
                DG3.HeaderText = "Field Type";
                DG3.Name = "ColFieldType";
                DG3.ToolTipText = "Field Type";
                DG3.Visible = true;
                DG3.ReadOnly = true;
                dgFeatureDetail.Columns.Add(DG3);
                DG3 = null;

                DataGridViewTextBoxColumn DG4 = new DataGridViewTextBoxColumn();
                DG4.DataPropertyName = "FieldLength";
                DG4.HeaderText = "Field Length";
                DG4.Name = "Field Length";
                DG4.ToolTipText = "Field Length";
                DG4.Visible = true;
                DG4.ReadOnly = true;
                dgFeatureDetail.Columns.Add(DG4);
                DG4 = null;

                DataGridViewComboBoxColumn DG5;
                // The combo column is created and filled before its binding is set, so its items
                // exist when the "Component" values are bound; it is hidden and read-only here.
                fillComponentCombo(out DG5);
                DG5.DataPropertyName = "Component";
                DG5.HeaderText = "Property Component";
                DG5.Name = "colComponent";
                DG5.ToolTipText = "Bentley Map Property Component";
                DG5.Visible = false;
                DG5.AutoComplete = true;
                DG5.ReadOnly = true;
                DG5.FlatStyle = FlatStyle.Flat;
                DG5.DisplayStyle = DataGridViewComboBoxDisplayStyle.DropDownButton;
                dgFeatureDetail.Columns.Add(DG5);
                DG5 = null;

                DataGridViewTextBoxColumn DG6 = new DataGridViewTextBoxColumn();
                DG6.DataPropertyName = "DefDomain";
                DG6.HeaderText = "Default Domain";
                DG6.Name = "colDefDomain";
                DG6.ToolTipText = "Default domain";
                DG6.Visible = true;
                DG6.ReadOnly = true;
                dgFeatureDetail.Columns.Add(DG6);
                DG6 = null;

                DataGridViewTextBoxColumn DG7 = new DataGridViewTextBoxColumn();
                DG7.DataPropertyName = "minValue";
                DG7.HeaderText = "Min Value";
                DG7.Name = "colMinValue";
                DG7.ToolTipText = "Minimum Value";
                DG7.Visible = true;
                DG7.ReadOnly = true;
                dgFeatureDetail.Columns.Add(DG7);
                DG7 = null;

                DataGridViewTextBoxColumn DG8 = new DataGridViewTextBoxColumn();
                DG8.DataPropertyName = "maxValue";
                DG8.HeaderText = "Max Value";
                DG8.Name = "colMaxValue";
                DG8.ToolTipText = "Maximum Value";
                DG8.Visible = true;
                DG8.ReadOnly = true;
                dgFeatureDetail.Columns.Add(DG8);
                DG8 = null;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message.ToString(), "Warning");
            }
        }

       /// <summary>
        /// Sets the grid's datasource to a datatable
        /// </summary>
        public void setFeatureDetailDS(DataTable dTable)
        {
            try
            {
                // The table reference is kept in _dTable; binding shows one row per table row, and
                // columns with no matching DataPropertyName are ignored because
                // AutoGenerateColumns is off.
                _dTable = dTable;
                dgFeatureDetail.DataSource = _dTable;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
            }
        }

        public FeatureDetail()
        {
            // InitializeComponent must run first because it creates dgFeatureDetail, which the
            // next two calls use.
            InitializeComponent();
            // Automatic columns are turned off before any columns are added or data is bound.
            initializeGrid();
            InitializeFeatureDetail();
        }
        private void initializeGrid()
        {
            // Without this, binding a DataTable would add an extra column for every table column
            // alongside the hand-built ones.
            this.dgFeatureDetail.AutoGenerateColumns = false;
        }
        private void cmdOk_Click(object sender, EventArgs e)
        {
            // The designer also gives cmdOk a DialogResult of OK, so a caller using ShowDialog
            // receives OK when the form closes.
            this.Close();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// The layout docks a 40-pixel panel holding the Ok button at the bottom, with the grid
        /// filling the space above it.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FeatureDetail));
            this.panel1 = new System.Windows.Forms.Panel();
            this.cmdOk = new System.Windows.Forms.Button();
            this.dgFeatureDetail = new SchemaRegister.jsDataGridView();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgFeatureDetail)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.cmdOk);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 299);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(620, 40);
            this.panel1.TabIndex = 0;
            // 
            // cmdOk
            // 
            this.cmdOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.cmdOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdOk.Location = new System.Drawing.Point(513, 5);
            this.cmdOk.Name = "cmdOk";
            this.cmdOk.Size = new System.Drawing.Size(98, 30);
            this.cmdOk.TabIndex = 0;
            this.cmdOk.Text = "Ok";
            this.cmdOk.UseVisualStyleBackColor = true;
            this.cmdOk.Click += new System.EventHandler(this.cmdOk_Click);
            // 
            // dgFeatureDetail
            // 
            this.dgFeatureDetail.AllowUserToAddRows = false;
            this.dgFeatureDetail.AllowUserToDeleteRows = false;
            this.dgFeatureDetail.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgFeatureDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgFeatureDetail.Location = new System.Drawing.Point(0, 0);
            this.dgFeatureDetail.Name = "dgFeatureDetail";
            this.dgFeatureDetail.Size = new System.Drawing.Size(620, 299);
            this.dgFeatureDetail.TabIndex = 1;
            // 
            // FeatureDetail
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(620, 339);
            this.Controls.Add(this.dgFeatureDetail);
            this.Controls.Add(this.panel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FeatureDetail";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Feature Detail";
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgFeatureDetail)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
