/*
 * Base for wizard pages that lay out captioned input rows in a two-column table, on a hidden panel
 * added to the main form. Subclasses create their rows with AddRow in their constructor and
 * implement LoadSettings and StoreSettings. Init loads values without counting them as an edit,
 * every later edit sets the changed flag, and WriteSettings stores only when that flag is set.
 * Activate and DeActivate only toggle the panel's visibility, and IsValid is true unless a
 * subclass overrides it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Globals;

namespace Net2MgrBase.Controller
{
    /// <summary>
    /// A wizard page of labelled rows, placed like the other pages and hidden until activated.
    /// Any edit marks the page changed; Init and WriteSettings clear the mark.
    /// </summary>
    public abstract class PageCtrl : I_Controller
    {
        protected readonly SettingsStoreBase m_store;
        protected readonly Panel m_panel;
        private readonly TableLayoutPanel m_rows;
        private bool m_changed;
        /// <summary>
        /// True only while Init runs LoadSettings, so the change events fired by filling the
        /// controls do not count as user edits.
        /// </summary>
        private bool m_loading;

        public bool MustBeConcealed { get; set; }

        protected PageCtrl(Form baseForm, SettingsStoreBase store, string title)
        {
            m_store = store;
            m_panel = new Panel
            {
                Location = new Point(38, 68),
                Size = new Size(574, 388),
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
                Font = new Font(ResourceStrings.StringTable.GetString7(), 12F, FontStyle.Regular, GraphicsUnit.Point, 0),
                AutoScroll = true,
                Visible = false
            };
            m_panel.Controls.Add(new Label
            {
                Text = title,
                AutoSize = true,
                Location = new Point(12, 4),
                Font = new Font(ResourceStrings.StringTable.GetString7(), 26.25F, FontStyle.Regular, GraphicsUnit.Point, 0)
            });
            // With two columns the table fills cells left to right, so a caption and its control
            // share one row, while a spanning control takes a row to itself.
            m_rows = new TableLayoutPanel { Location = new Point(3, 60), AutoSize = true, ColumnCount = 2 };
            m_panel.Controls.Add(m_rows);
            baseForm.Controls.Add(m_panel);
        }

        /// <summary>
        /// Adds a row; a null caption lets the control span both columns.
        /// </summary>
        protected T AddRow<T>(string caption, T control) where T : Control
        {
            if (caption == null)
            {
                m_rows.Controls.Add(control);
                m_rows.SetColumnSpan(control, 2);
            }
            else
            {
                m_rows.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left });
                m_rows.Controls.Add(control);
                if (control is TextBox)
                {
                    control.Width = 300;
                }
            }
            // TextChanged is hooked for every control. Check boxes also need CheckedChanged,
            // because ticking one leaves its Text as it is, and spinners get ValueChanged.
            control.TextChanged += MarkChanged;
            if (control is CheckBox checkBox)
            {
                checkBox.CheckedChanged += MarkChanged;
            }
            else if (control is NumericUpDown number)
            {
                number.ValueChanged += MarkChanged;
            }
            return control;
        }

        protected static NumericUpDown Number(int min, int max)
        {
            return new NumericUpDown { Minimum = min, Maximum = max, Width = 100 };
        }

        private void MarkChanged(object sender, EventArgs e)
        {
            if (!m_loading)
            {
                m_changed = true;
            }
        }

        protected string Read(string key, string defaultValue)
        {
            try
            {
                return m_store.GetSetting(key);
            }
            catch (SettingNotFoundException)
            {
                return defaultValue;
            }
        }

        protected int ReadInt(string key, int defaultValue)
        {
            int value;
            // A missing key passes null, which TryParse rejects, so a missing value and an
            // unparsable one both give the default; a stored "abc" yields defaultValue.
            return int.TryParse(Read(key, null), out value) ? value : defaultValue;
        }

        protected string ReadSecret(string key)
        {
            try
            {
                // A missing key hands "" to TextCodec.Decode. A FormatException from decoding also
                // ends in an empty result.
                return TextCodec.Decode(Read(key, ""));
            }
            catch (FormatException)
            {
                return "";
            }
        }

        protected void WriteSecret(string key, string value)
        {
            m_store.SetSetting(key, TextCodec.Encode(value, true));
        }

        public void Init()
        {
            m_loading = true;
            LoadSettings();
            m_loading = false;
            // Cleared after loading so that a freshly loaded page reports IsChanged as false.
            m_changed = false;
        }

        public virtual void Activate()
        {
            m_panel.Visible = true;
        }

        public virtual void DeActivate()
        {
            m_panel.Visible = false;
        }

        public virtual bool IsValid()
        {
            return true;
        }

        public bool IsChanged()
        {
            return m_changed;
        }

        public void WriteSettings()
        {
            // Pages without edits skip StoreSettings, so the store keeps its existing values.
            if (m_changed)
            {
                StoreSettings();
                m_changed = false;
            }
        }

        protected abstract void LoadSettings();
        protected abstract void StoreSettings();
    }
}
