/*
 * Lists the features of either a shapefile folder or a personal geodatabase in one grid, shows a
 * feature's field details, and adds the checked features and the geodatabase's coded domains to a
 * loaded project schema that is later saved. Two fields carry state between calls. _schema is set
 * by openSchema and used by save, register and import. _mdb is set by a geodatabase listing and
 * cleared by a shapefile listing, and it decides where featureProperties reads a row's fields
 * from. Each internal operation returns a bool or a list and leaves its error text in
 * LastErrorMsg, and the click handlers only call these operations and show that text.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Windows.Forms;

namespace SchemaRegister
{
    /// <summary>
    /// Main window: opens a project schema, lists the shapefiles of a folder or the feature classes
    /// of a geodatabase, shows their details, registers the checked ones and imports coded domains.
    /// </summary>
    public class frmMain : Form
    {
        /// <summary>
        /// The project schema opened with Open; features and domains are added to it until Save.
        /// </summary>
        private GALVIVOClass _schema;

        /// <summary>
        /// The geodatabase whose feature classes fill the grid, or null while it holds shapefiles.
        /// </summary>
        private MDBUtils _mdb;

        /// <summary>
        /// Listing writes this only when it fails, so read it after a false return. openSchema,
        /// saveSchema and importDomains copy the schema's message whether they succeed or not.
        /// </summary>
        private string _lastErrorMsg = string.Empty;

        internal string LastErrorMsg
        {
            get { return _lastErrorMsg; }
        }

        #region Operations

        /// <summary>
        /// Loads the existing schema; the output path is where saveSchema writes it.
        /// </summary>
        internal bool openSchema(string existingSchema, string outputSchema)
        {
            // Success is judged only by an empty error message from the constructor. The object is
            // kept even when loading failed, and later register and save calls then report that
            // load error.
            _schema = new GALVIVOClass(existingSchema, outputSchema);
            _lastErrorMsg = _schema.LastErrorMsg;
            return string.IsNullOrEmpty(_lastErrorMsg);
        }

        internal bool saveSchema()
        {
            // Needs openSchema to have run first, since _schema is null until then.
            bool res = _schema.saveProjectSchema();
            _lastErrorMsg = _schema.LastErrorMsg;
            return res;
        }

        /// <summary>
        /// Fills the grid with one row per shapefile of the folder, its kind read from its header.
        /// </summary>
        internal bool listShapefiles(string folder)
        {
            FileUtils fileUtils = new FileUtils();
            ShapeUtils shapeUtils = new ShapeUtils();
            // A null list covers both a missing folder and a folder with no .shp files; the
            // helper's message tells which.
            ArrayList files = fileUtils.ExistingFiles(folder, "*.shp");
            if (files == null)
            {
                _lastErrorMsg = fileUtils.LastErrorMsg;
                return false;
            }
            // Clearing _mdb switches featureProperties back to reading shapefiles. It happens only
            // after the listing succeeded, so a failed listing leaves the previous grid and source
            // in place.
            _mdb = null;
            dgFeatures.Rows.Clear();
            foreach (string file in files)
            {
                // Cells follow the column order: unchecked, name without extension
                // (C:\data\roads.shp gives "roads"), kind read from the header, full path, and an
                // empty class ID.
                dgFeatures.Rows.Add(false, Path.GetFileNameWithoutExtension(file), shapeUtils.getShapeFileType(file), file, string.Empty);
            }
            return true;
        }

        /// <summary>
        /// Fills the grid with one row per feature class of the geodatabase.
        /// </summary>
        internal bool listFeatureClasses(string mdbFile)
        {
            MDBUtils mdb = new MDBUtils(mdbFile);
            // A null DataSet means the query failed, for example on a missing .mdb file.
            DataSet featureList = mdb.getMDBFeatureList();
            if (featureList == null)
            {
                _lastErrorMsg = mdb.LastErrorMsg;
                return false;
            }
            // Keeping this MDBUtils marks the grid as holding feature classes, and
            // featureProperties later reads fields through it.
            _mdb = mdb;
            dgFeatures.Rows.Clear();
            foreach (DataRow row in featureList.Tables[0].Rows)
            {
                // File path stays empty for feature classes; the "id" stored in the class ID cell
                // is what featureProperties parses later.
                dgFeatures.Rows.Add(false, row["name"].ToString(), getGeometryKind(Convert.ToInt32(row["geometrytype"])), string.Empty, row["id"].ToString());
            }
            return true;
        }

        /// <summary>
        /// Geodatabase geometry type to the feature kind that ShapeUtils gives a shapefile.
        /// </summary>
        private string getGeometryKind(int geometryType)
        {
            // Codes 1 and 2 both give "point-cell", 3 gives "linestring/curve" and 4 gives
            // "polygon", matching the text shown for shapefiles; any other code gives an empty
            // kind.
            switch (geometryType)
            {
                case 1:
                case 2:
                    return "point-cell";
                case 3:
                    return "linestring/curve";
                case 4:
                    return "polygon";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// The properties table of the feature in the row, from its shapefile or its feature class.
        /// </summary>
        private DataTable featureProperties(DataGridViewRow row)
        {
            // The row is read from the source of the current listing. Shapefile rows use their
            // path, and feature-class rows use the class ID, which int.Parse would reject if it
            // were empty.
            if (_mdb == null)
            {
                return new ShapeUtils().FeatureProperties(row.Cells["colFilePath"].Value.ToString());
            }
            return _mdb.FeatureProperties(int.Parse(row.Cells["colClassID"].Value.ToString()), row.Cells["colFeatureName"].Value.ToString());
        }

        internal FeatureDetail buildFeatureDetail(DataGridViewRow row)
        {
            // The caller owns the returned form and must dispose it. The name is set first, and it
            // shows in the title, e.g. "Feature Details [Roads]".
            FeatureDetail frm = new FeatureDetail();
            frm.FeatureName = row.Cells["colFeatureName"].Value.ToString();
            frm.setFeatureDetailDS(featureProperties(row));
            return frm;
        }

        /// <summary>
        /// Adds each checked feature to the opened schema and returns one line per failure.
        /// </summary>
        internal ArrayList registerFeatures()
        {
            ArrayList failures = new ArrayList();
            foreach (DataGridViewRow row in dgFeatures.Rows)
            {
                // Rows.Add stores false in this cell, and Convert.ToBoolean also turns a null
                // value into false, so only rows the user checked pass.
                if (!Convert.ToBoolean(row.Cells["colRegister"].Value))
                {
                    continue;
                }
                string featureName = row.Cells["colFeatureName"].Value.ToString();
                // Properties are read again at registration time, not taken from any details
                // window opened earlier.
                if (!_schema.AddNewFeature(featureName, row.Cells["colFeatureType"].Value.ToString(), featureProperties(row)))
                {
                    // Each failure line reads "Feature : <name> - <schema message>", e.g. "Feature
                    // : roads - Feature already exists in project schema.".
                    failures.Add("Feature : " + featureName + " - " + _schema.LastErrorMsg);
                }
            }
            return failures;
        }

        /// <summary>
        /// Adds the coded-value domains of the geodatabase to the opened schema.
        /// </summary>
        internal bool importDomains(string mdbFile, out ArrayList msgs)
        {
            bool res = false;
            // An out parameter must be assigned on every path, so msgs gets an empty list before
            // the early return below.
            msgs = new ArrayList();
            MDBUtils mdb = new MDBUtils(mdbFile);
            DataSet codedDomains = mdb.getAllCodedDomains();
            if (codedDomains == null)
            {
                _lastErrorMsg = mdb.LastErrorMsg;
                return false;
            }
            // Per-domain problems come back in msgs while res can still be true; importing the
            // same geodatabase twice returns true with one "already exists" line per domain.
            _schema.addDomains(codedDomains, out res, out msgs);
            _lastErrorMsg = _schema.LastErrorMsg;
            return res;
        }

        #endregion

        #region Events

        /// <summary>
        /// The browse handlers only fill their text boxes; nothing is opened or listed until the
        /// matching action button is clicked.
        /// </summary>
        private void cmdBrowseSchema_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = "Project schema (*.xml)|*.xml|All files (*.*)|*.*";
                if (dlg.ShowDialog(this) == DialogResult.OK) { txtSchema.Text = dlg.FileName; }
            }
        }

        private void cmdBrowseOutput_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Filter = "Project schema (*.xml)|*.xml|All files (*.*)|*.*";
                if (dlg.ShowDialog(this) == DialogResult.OK) { txtOutput.Text = dlg.FileName; }
            }
        }

        private void cmdBrowseFolder_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dlg = new FolderBrowserDialog())
            {
                if (dlg.ShowDialog(this) == DialogResult.OK) { txtFolder.Text = dlg.SelectedPath; }
            }
        }

        private void cmdBrowseGeodatabase_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = "Personal geodatabase (*.mdb)|*.mdb|All files (*.*)|*.*";
                if (dlg.ShowDialog(this) == DialogResult.OK) { txtGeodatabase.Text = dlg.FileName; }
            }
        }

        private void cmdOpen_Click(object sender, EventArgs e)
        {
            if (!openSchema(txtSchema.Text, txtOutput.Text))
            {
                MessageBox.Show(LastErrorMsg, "Warning");
            }
            // These three stay disabled until Open has been clicked once, so _schema is set before
            // they run. They are enabled even when the load reported an error, and in that case
            // register and save report the same error.
            cmdSave.Enabled = cmdRegister.Enabled = cmdImportDomains.Enabled = true;
        }

        private void cmdSave_Click(object sender, EventArgs e)
        {
            if (!saveSchema())
            {
                MessageBox.Show(LastErrorMsg, "Warning");
            }
        }

        private void cmdListShapefiles_Click(object sender, EventArgs e)
        {
            if (!listShapefiles(txtFolder.Text))
            {
                MessageBox.Show(LastErrorMsg, "Warning");
            }
        }

        private void cmdListGeodatabase_Click(object sender, EventArgs e)
        {
            if (!listFeatureClasses(txtGeodatabase.Text))
            {
                MessageBox.Show(LastErrorMsg, "Warning");
            }
        }

        private void cmdDetails_Click(object sender, EventArgs e)
        {
            // CurrentRow is null while the grid is empty.
            if (dgFeatures.CurrentRow == null)
            {
                return;
            }
            // Reading properties can throw, for example on an unreadable file or an unparsable
            // class ID, and the exception's message is shown instead.
            try
            {
                using (FeatureDetail frm = buildFeatureDetail(dgFeatures.CurrentRow))
                {
                    frm.ShowDialog(this);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString(), "Warning");
            }
        }

        private void cmdRegister_Click(object sender, EventArgs e)
        {
            // Commits a check box that is still being edited, so the last click is in the cell
            // value before registerFeatures reads it.
            dgFeatures.EndEdit();
            ArrayList failures = registerFeatures();
            if (failures.Count > 0)
            {
                MessageBox.Show(string.Join(Environment.NewLine, failures.ToArray()), "Warning");
            }
        }

        private void cmdImportDomains_Click(object sender, EventArgs e)
        {
            ArrayList msgs;
            // Domains come from the geodatabase path in the text box, whatever the grid currently
            // lists.
            if (!importDomains(txtGeodatabase.Text, out msgs))
            {
                MessageBox.Show(LastErrorMsg, "Warning");
            }
            // Per-domain messages are shown even when the import as a whole succeeded, so both
            // boxes can appear.
            if (msgs.Count > 0)
            {
                MessageBox.Show(string.Join(Environment.NewLine, msgs.ToArray()), "Warning");
            }
        }

        #endregion

        public frmMain()
        {
            InitializeComponent();
        }

        private Label lblSchema;
        private TextBox txtSchema;
        private Button cmdBrowseSchema;
        private Button cmdOpen;
        private Label lblOutput;
        private TextBox txtOutput;
        private Button cmdBrowseOutput;
        private Button cmdSave;
        private Label lblFolder;
        private TextBox txtFolder;
        private Button cmdBrowseFolder;
        private Button cmdListShapefiles;
        private Label lblGeodatabase;
        private TextBox txtGeodatabase;
        private Button cmdBrowseGeodatabase;
        private Button cmdListGeodatabase;
        private jsDataGridView dgFeatures;
        private Button cmdImportDomains;
        private Button cmdDetails;
        private Button cmdRegister;

        /// <summary>
        /// Lays out one row of the window: a label, a text box, its browse button and its action.
        /// </summary>
        private void InitializeRow(int top, Label label, string labelText, TextBox textBox, Button browse, Button action, string actionText)
        {
            // Each row places its controls at x = 12, 120, 646 and 682. With top = 12 the label
            // sits at y 16 and the buttons at y 10, so the 24-pixel buttons straddle the 20-pixel
            // text box. The text box stretches with the window while the buttons stay on the right
            // edge.
            label.AutoSize = true;
            label.Location = new System.Drawing.Point(12, top + 4);
            label.Text = labelText;
            textBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBox.Location = new System.Drawing.Point(120, top);
            textBox.Size = new System.Drawing.Size(520, 20);
            browse.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            browse.Location = new System.Drawing.Point(646, top - 2);
            browse.Size = new System.Drawing.Size(30, 24);
            browse.Text = "...";
            action.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            action.Location = new System.Drawing.Point(682, top - 2);
            action.Size = new System.Drawing.Size(90, 24);
            action.Text = actionText;
            this.Controls.AddRange(new Control[] { label, textBox, browse, action });
        }

        /// <summary>
        /// The four rows are placed 28 pixels apart (tops 12, 40, 68, 96) above the grid at y 128.
        /// The column names set here are the strings the operations index cells by, so renaming one
        /// breaks those lookups. Save, Register and Import Domains start disabled.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblSchema = new Label();
            this.txtSchema = new TextBox();
            this.cmdBrowseSchema = new Button();
            this.cmdOpen = new Button();
            this.lblOutput = new Label();
            this.txtOutput = new TextBox();
            this.cmdBrowseOutput = new Button();
            this.cmdSave = new Button();
            this.lblFolder = new Label();
            this.txtFolder = new TextBox();
            this.cmdBrowseFolder = new Button();
            this.cmdListShapefiles = new Button();
            this.lblGeodatabase = new Label();
            this.txtGeodatabase = new TextBox();
            this.cmdBrowseGeodatabase = new Button();
            this.cmdListGeodatabase = new Button();
            this.dgFeatures = new SchemaRegister.jsDataGridView();
            this.cmdImportDomains = new Button();
            this.cmdDetails = new Button();
            this.cmdRegister = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgFeatures)).BeginInit();
            this.SuspendLayout();

            InitializeRow(12, lblSchema, "Project schema:", txtSchema, cmdBrowseSchema, cmdOpen, "Open");
            InitializeRow(40, lblOutput, "Output schema:", txtOutput, cmdBrowseOutput, cmdSave, "Save");
            InitializeRow(68, lblFolder, "Shapefile folder:", txtFolder, cmdBrowseFolder, cmdListShapefiles, "List");
            InitializeRow(96, lblGeodatabase, "Geodatabase:", txtGeodatabase, cmdBrowseGeodatabase, cmdListGeodatabase, "List");
            this.cmdBrowseSchema.Click += new EventHandler(this.cmdBrowseSchema_Click);
            this.cmdOpen.Click += new EventHandler(this.cmdOpen_Click);
            this.cmdBrowseOutput.Click += new EventHandler(this.cmdBrowseOutput_Click);
            this.cmdSave.Enabled = false;
            this.cmdSave.Click += new EventHandler(this.cmdSave_Click);
            this.cmdBrowseFolder.Click += new EventHandler(this.cmdBrowseFolder_Click);
            this.cmdListShapefiles.Click += new EventHandler(this.cmdListShapefiles_Click);
            this.cmdBrowseGeodatabase.Click += new EventHandler(this.cmdBrowseGeodatabase_Click);
            this.cmdListGeodatabase.Click += new EventHandler(this.cmdListGeodatabase_Click);
            // 
            // dgFeatures
            // 
            DataGridViewCheckBoxColumn colRegister = new DataGridViewCheckBoxColumn();
            colRegister.Name = "colRegister";
            colRegister.HeaderText = "Register";
            DataGridViewTextBoxColumn colFeatureName = new DataGridViewTextBoxColumn();
            colFeatureName.Name = "colFeatureName";
            colFeatureName.HeaderText = "Feature Name";
            colFeatureName.ReadOnly = true;
            DataGridViewTextBoxColumn colFeatureType = new DataGridViewTextBoxColumn();
            colFeatureType.Name = "colFeatureType";
            colFeatureType.HeaderText = "Feature Type";
            colFeatureType.ReadOnly = true;
            DataGridViewTextBoxColumn colFilePath = new DataGridViewTextBoxColumn();
            colFilePath.Name = "colFilePath";
            colFilePath.HeaderText = "File Path";
            colFilePath.ReadOnly = true;
            colFilePath.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            DataGridViewTextBoxColumn colClassID = new DataGridViewTextBoxColumn();
            colClassID.Name = "colClassID";
            colClassID.HeaderText = "Class ID";
            colClassID.ReadOnly = true;
            this.dgFeatures.Columns.AddRange(new DataGridViewColumn[] { colRegister, colFeatureName, colFeatureType, colFilePath, colClassID });
            this.dgFeatures.AllowUserToAddRows = false;
            this.dgFeatures.AllowUserToDeleteRows = false;
            this.dgFeatures.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgFeatures.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgFeatures.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dgFeatures.Location = new System.Drawing.Point(12, 128);
            this.dgFeatures.Name = "dgFeatures";
            this.dgFeatures.Size = new System.Drawing.Size(760, 380);
            // 
            // cmdImportDomains
            // 
            this.cmdImportDomains.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.cmdImportDomains.Enabled = false;
            this.cmdImportDomains.Location = new System.Drawing.Point(12, 516);
            this.cmdImportDomains.Size = new System.Drawing.Size(120, 30);
            this.cmdImportDomains.Text = "Import Domains";
            this.cmdImportDomains.Click += new EventHandler(this.cmdImportDomains_Click);
            // 
            // cmdDetails
            // 
            this.cmdDetails.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cmdDetails.Location = new System.Drawing.Point(570, 516);
            this.cmdDetails.Size = new System.Drawing.Size(98, 30);
            this.cmdDetails.Text = "Details";
            this.cmdDetails.Click += new EventHandler(this.cmdDetails_Click);
            // 
            // cmdRegister
            // 
            this.cmdRegister.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cmdRegister.Enabled = false;
            this.cmdRegister.Location = new System.Drawing.Point(674, 516);
            this.cmdRegister.Size = new System.Drawing.Size(98, 30);
            this.cmdRegister.Text = "Register";
            this.cmdRegister.Click += new EventHandler(this.cmdRegister_Click);
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 558);
            this.Controls.AddRange(new Control[] { this.dgFeatures, this.cmdImportDomains, this.cmdDetails, this.cmdRegister });
            this.Name = "frmMain";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Schema Register";
            ((System.ComponentModel.ISupportInitialize)(this.dgFeatures)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
