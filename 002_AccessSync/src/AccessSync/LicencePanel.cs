/*
 * Builds a licence page whose controls sit in a two-column table and exposes them to an owner
 * through setters and events. The owner pushes state in (validity, expiry, details, file path,
 * which actions are enabled) and reacts to the validate button, kind changes, an imported file
 * that needs validating, and a chosen export path. The kind combo maps to licence types by
 * position in Kinds.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Globals;
using Net2CSVSyncServerMgr.Resources;

namespace AccessSync
{
    /// <summary>
    /// Licence page: licence kind, licence file, its state and expiry, validate and export.
    /// </summary>
    public class LicencePanel : UserControl
    {
        /// <summary>
        /// Order must match the combo items added in the constructor: index 0 (professional) is
        /// Departments, index 1 (ultimate) is Merged.
        /// </summary>
        private static readonly ListItemType[] Kinds = { ListItemType.Departments, ListItemType.Merged };

        private readonly ComboBox cmbKind = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 300 };
        private readonly TextBox tbFile = new TextBox { ReadOnly = true, Width = 300 };
        private readonly Button btnImport = new Button { AutoSize = true };
        private readonly Label lblState = new Label { AutoSize = true };
        private readonly Label lblExpiration = new Label { AutoSize = true };
        private readonly Label lblDetails = new Label { AutoSize = true };
        private readonly Button btnValidate = new Button { AutoSize = true };
        private readonly Button btnExport = new Button { AutoSize = true, ImageAlign = ContentAlignment.MiddleLeft, TextImageRelation = TextImageRelation.ImageBeforeText };
        /// <summary>
        /// With two columns, every AddRow call fills exactly one row with a caption and a control.
        /// </summary>
        private readonly TableLayoutPanel rows = new TableLayoutPanel { Location = new Point(3, 60), AutoSize = true, ColumnCount = 2 };

        public event MessageHandler OnWriteLicenceFile;
        public event EventHandler OnLicenceFileValidation;

        public LicencePanel(ToolTip toolTip)
        {
            Font = new Font(ResourceStrings.StringTable.GetString7(), 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            Size = new Size(574, 388);
            Controls.Add(new Label
            {
                Text = Lang.applicationLicence,
                AutoSize = true,
                Location = new Point(12, 4),
                Font = new Font(ResourceStrings.StringTable.GetString7(), 26.25F, FontStyle.Regular, GraphicsUnit.Point, 0)
            });
            Controls.Add(rows);
            cmbKind.Items.AddRange(new object[] { Lang.professional, Lang.ultimate });
            btnImport.Text = Lang.importLicence;
            btnValidate.Text = Lang.validate;
            btnExport.Text = Lang.exportLicenceFile;
            toolTip.SetToolTip(btnValidate, Lang.validateLicenceTooltip);
            // Rows appear top to bottom in the order of these calls.
            AddRow(Lang.licenceType, cmbKind);
            AddRow(Lang.licence, tbFile);
            AddRow(null, btnImport);
            AddRow(Lang.licenceStatus, lblState);
            AddRow(null, lblExpiration);
            AddRow(null, lblDetails);
            AddRow(null, btnValidate);
            AddRow(null, btnExport);
            btnImport.Click += OnImportClick;
            btnExport.Click += OnExportClick;
        }

        private void AddRow(string caption, Control control)
        {
            // A null caption still adds an empty label, so the control stays in the second column.
            rows.Controls.Add(new Label { Text = caption ?? "", AutoSize = true, Anchor = AnchorStyles.Left });
            rows.Controls.Add(control);
        }

        /// <summary>
        /// With no selection the index is -1 and Max turns it into 0, so Departments is returned.
        /// </summary>
        public ListItemType CurrentLicenceType => Kinds[Math.Max(0, cmbKind.SelectedIndex)];

        public void Init(ListItemType kind)
        {
            // A type not in Kinds makes IndexOf return -1, so the first entry is selected. If the
            // index changes, SelectedIndexChanged fires for handlers added through
            // AddChangeEventHandler.
            cmbKind.SelectedIndex = Math.Max(0, Array.IndexOf(Kinds, kind));
        }

        public void AddLicenceEventHandler(EventHandler handler)
        {
            btnValidate.Click += handler;
        }

        public void AddChangeEventHandler(EventHandler handler)
        {
            cmbKind.SelectedIndexChanged += handler;
        }

        public Image ExportLicenceImageHigh
        {
            set => btnExport.Image = value;
        }

        public string LicenceFilePath
        {
            get => tbFile.Text;
            set => tbFile.Text = value;
        }

        public string LicenceDetails
        {
            set => lblDetails.Text = value;
        }

        /// <summary>The licence is read from a file, so the file row and import are offered.</summary>
        public bool CameFromLicenceFile
        {
            // The chained assignment enables or disables the path box and the import button
            // together.
            set => tbFile.Enabled = btnImport.Enabled = value;
        }

        public bool AllowLicenceFileWrite
        {
            set => btnExport.Enabled = value;
        }

        public bool LicenceIsValid
        {
            set
            {
                lblState.Text = value ? Lang.licenced : Lang.notLicenced;
                lblState.ForeColor = value ? Color.DarkGreen : Color.DarkRed;
            }
        }

        public string ExpirationDate
        {
            set => lblExpiration.Text = value;
        }

        private void OnImportClick(object sender, EventArgs e)
        {
            // The current path seeds the dialog, so it opens on the existing file.
            using (var dialog = new OpenFileDialog { Title = Lang.importLicence, FileName = LicenceFilePath })
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    LicenceFilePath = dialog.FileName;
                    // Validation is requested only after a file was picked; cancelling leaves the
                    // path unchanged and raises nothing.
                    OnLicenceFileValidation?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        private void OnExportClick(object sender, EventArgs e)
        {
            using (var dialog = new SaveFileDialog { Title = Lang.exportLicenceFile })
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // Only the chosen path is passed on; writing the file is left to the
                    // subscriber.
                    OnWriteLicenceFile?.Invoke(dialog.FileName);
                }
            }
        }
    }
}
