/*
 * Runs a wizard-style configuration form. The constructor builds the form and its four buttons,
 * then calls SetupPanels to fill m_controllers, and on first show moves to the first visible page.
 * Back and Next both go through MoveTo, which skips pages whose MustBeConcealed is set and refuses
 * a forward step while the current page is invalid. UpdateButtons enables Back and Next only where
 * a visible page exists in that direction. Save writes only the pages that report a change, then
 * calls OnAfterSave, which by default saves the settings store.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using App.Notifications;
using Bridges;
using Globals;

namespace Net2MgrBase.Controller
{
    /// <summary>
    /// The configuration wizard: one form whose pages (the controllers SetupPanels registers, in
    /// order) are walked with Back and Next, skipping concealed pages. Next needs a valid page;
    /// Save writes every changed page, then OnAfterSave.
    /// </summary>
    public abstract class MainConfigFormCtrl<TSettings, TNet2>
        where TSettings : SettingsStoreBase, new()
        where TNet2 : OemGateway, new()
    {
        protected readonly Form m_mainForm;
        protected readonly ToolTip m_tooltip = new ToolTip();
        protected readonly TSettings m_settings;
        protected readonly TNet2 m_net2;
        protected readonly List<I_Controller> m_controllers = new List<I_Controller>();
        protected readonly I_LicenceControl m_licenceControl = new LicenceCheck();
        protected MailSettingsCtrl m_mailSettingsController;

        private readonly Button m_back;
        private readonly Button m_next;
        /// <summary>
        /// -1 means no page is shown yet. MoveTo(1) from here starts its search at index 0, and
        /// UpdateButtons does nothing until a page is shown.
        /// </summary>
        private int m_current = -1;

        public Form MainForm => m_mainForm;

        protected MainConfigFormCtrl()
        {
            m_settings = new TSettings();
            m_net2 = new TNet2();
            m_mainForm = new Form
            {
                ClientSize = new Size(650, 520),
                StartPosition = FormStartPosition.CenterScreen,
                Text = GetType().Assembly.GetName().Name + " - " + m_licenceControl.GetLicenceTypeAsString()
            };
            // Scaled like the pages, so that they fit whatever the font's width.
            m_mainForm.SuspendLayout();
            m_mainForm.AutoScaleDimensions = new SizeF(8F, 19F);
            m_mainForm.AutoScaleMode = AutoScaleMode.Font;
            m_mainForm.Font = new Font(ResourceStrings.StringTable.GetString7(), 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            // The buttons are 90 wide and placed 104 apart, at x 238, 342, 446 and 550. They are
            // anchored bottom-right, so they stay in the form's corner when it is resized.
            m_back = AddButton("< Back", 238, (sender, e) => MoveTo(-1));
            m_next = AddButton("Next >", 342, (sender, e) => MoveTo(1));
            AddButton("Save", 446, (sender, e) => Save());
            AddButton("Close", 550, (sender, e) => m_mainForm.Close());
            m_mainForm.ResumeLayout(false);

            // This runs after m_settings and m_net2 exist, because the page factories pass them to
            // each page. Since the call is made from the base constructor, the body of a derived
            // constructor has not run yet when SetupPanels executes.
            SetupPanels();

            m_mainForm.Shown += (sender, e) =>
            {
                // From m_current -1 there is no current page, so no validity check applies. If
                // every page is concealed, nothing is shown and the buttons keep their initial
                // enabled state.
                MoveTo(1);
                LeaveEveryPage();
            };
            // The gateway is disposed on close, so the form cannot be shown again afterwards.
            m_mainForm.FormClosed += (sender, e) => m_net2.Dispose();
        }

        private Button AddButton(string text, int left, EventHandler click)
        {
            var button = new Button
            {
                Text = text,
                Bounds = new Rectangle(left, 480, 90, 30),
                Anchor = AnchorStyles.Bottom | AnchorStyles.Right
            };
            button.Click += click;
            m_mainForm.Controls.Add(button);
            return button;
        }

        protected abstract void SetupPanels();

        protected virtual void CustomControllerValidityChanged(object sender, bool isNowValid)
        {
        }

        protected virtual void HandleLicenceTypeChanged(object sender, int licenceTypeAsInt)
        {
        }

        protected virtual void OnBeforeDeactivateCurrentPage(I_Controller controller)
        {
        }

        protected virtual void OnBeforeActivateCurrentPage(I_Controller controller, bool isNextPage)
        {
        }

        /// <summary>
        /// An override that does not call the base leaves the store unsaved unless it saves the
        /// store itself.
        /// </summary>
        protected virtual void OnAfterSave()
        {
            m_settings.Save();
        }

        /// <summary>
        /// For a page's OnValidityChanged event.
        /// </summary>
        protected void ControllerValidityChanged(object sender, bool isNowValid)
        {
            UpdateButtons();
            CustomControllerValidityChanged(sender, isNowValid);
        }

        #region Base pages
        protected I_Controller GetNet2ConnectionController()
        {
            var controller = new Net2ConnectionCtrl<SettingsStoreBase>(m_mainForm, m_settings, m_net2, m_tooltip);
            controller.OnValidityChanged += ControllerValidityChanged;
            controller.Init();
            return controller;
        }

        protected I_Controller GetMailController()
        {
            m_mailSettingsController = new MailSettingsCtrl(m_mainForm, m_settings, m_tooltip);
            m_mailSettingsController.Init();
            return m_mailSettingsController;
        }

        protected I_Controller GetServiceController(bool isRunningAsService)
        {
            var controller = new ServiceCtrl(m_mainForm, m_settings, ServerSettings.ServiceName, isRunningAsService);
            controller.Init();
            return controller;
        }

        protected I_Controller GetLogController()
        {
            var controller = new LogCtrl(m_mainForm, m_settings);
            controller.Init();
            return controller;
        }
        #endregion

        /// <summary>
        /// Leaves the current page for the next visible one in the given direction. The leave hook
        /// runs first, since it may conceal or reveal the pages that follow.
        /// </summary>
        private void MoveTo(int step)
        {
            // Only forward steps check IsValid, so Back still works from an invalid page.
            I_Controller current = m_current >= 0 ? m_controllers[m_current] : null;
            if (current != null && step > 0 && !current.IsValid())
            {
                return;
            }
            if (current != null)
            {
                // The leave hook runs before the target is known. It therefore runs even when no
                // visible page lies in that direction.
                OnBeforeDeactivateCurrentPage(current);
            }
            // With four pages where page 2 is concealed, Next from page 1 tries index 2, then 3,
            // and lands on 3. Back from page 3 lands on page 1.
            int target = FindVisible(m_current + step, step);
            if (target < 0)
            {
                return;
            }
            // The old page is deactivated only once a target exists, and before m_current changes.
            current?.DeActivate();
            m_current = target;
            OnBeforeActivateCurrentPage(m_controllers[target], step > 0);
            m_controllers[target].Activate();
            UpdateButtons();
        }

        /// <summary>
        /// Once the start has loaded the stored settings, each visible page is left in turn as Next
        /// leaves it, so that the hidden pages and their validity follow the stored settings. Like
        /// Next, it stops at a page that is not valid, such as the connection page before it connects.
        /// </summary>
        private void LeaveEveryPage()
        {
            // Only the leave hook runs here; pages are not activated or deactivated, and m_current
            // stays unchanged. FindVisible is called again after each hook, so a page concealed by
            // an earlier hook is skipped.
            for (int index = FindVisible(0, 1); index >= 0 && m_controllers[index].IsValid(); index = FindVisible(index + 1, 1))
            {
                OnBeforeDeactivateCurrentPage(m_controllers[index]);
            }
            UpdateButtons();
        }

        private int FindVisible(int start, int step)
        {
            // A start outside the list, such as -1 when stepping back from page 0, returns -1 at
            // once.
            for (int index = start; index >= 0 && index < m_controllers.Count; index += step)
            {
                if (!m_controllers[index].MustBeConcealed)
                {
                    return index;
                }
            }
            return -1;
        }

        private void UpdateButtons()
        {
            if (m_current < 0)
            {
                return;
            }
            m_back.Enabled = FindVisible(m_current - 1, -1) >= 0;
            // Next needs both a later visible page and a valid current page.
            m_next.Enabled = FindVisible(m_current + 1, 1) >= 0 && m_controllers[m_current].IsValid();
        }

        private void Save()
        {
            // All page writes and OnAfterSave run inside one ActivationScope, which is disposed
            // when the block ends, even if a write throws.
            using (new AccessSync.ActivationScope())
            {
                // Pages are written in registration order. Concealed pages are included, so a
                // hidden page that reports a change is still written.
                foreach (I_Controller controller in m_controllers)
                {
                    if (controller.IsChanged())
                    {
                        controller.WriteSettings();
                    }
                }
                OnAfterSave();
            }
        }
    }
}
