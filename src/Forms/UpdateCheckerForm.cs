/*
 * Shows the start-up update prompt: a label whose wording depends on whether the update is
 * mandatory, an Update button that hands off to UpdateController, and, only for an optional
 * update, a Later button that closes the window. The form only builds controls and forwards
 * clicks, and the constructor's argument decides both the message and which buttons exist.
 */
using LeadsMonitor.Controller;
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace LeadsMonitor.Forms
{
    /// <summary>
    /// Offers the new version found at start. A mandatory update has no Later button, so the only
    /// way on is to update.
    /// </summary>
    public class UpdateCheckerForm : Form
    {
        private System.Windows.Forms.Label LblMessage;
        private System.Windows.Forms.Button btnUpdate;
        /// <summary>
        /// Stays null when the form is built for a mandatory update, because the constructor
        /// creates it only in the optional branch.
        /// </summary>
        private System.Windows.Forms.Button btnLater;

        /// <summary>
        /// Created with the form, so each prompt has its own controller, and nothing else here
        /// touches it.
        /// </summary>
        private UpdateController updateController = new UpdateController();

        public UpdateCheckerForm(bool mandatory)
        {
            this.LblMessage = new System.Windows.Forms.Label();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.SuspendLayout();

            this.LblMessage.Location = new System.Drawing.Point(20, 20);
            this.LblMessage.Name = "LblMessage";
            this.LblMessage.Size = new System.Drawing.Size(360, 40);
            this.LblMessage.Text = mandatory
                ? "A mandatory update of Leads File Monitor is available. Please update to continue."
                : "A new version of Leads File Monitor is available. Do you want to update now?";

            this.btnUpdate.Location = new System.Drawing.Point(200, 80);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(80, 22);
            this.btnUpdate.Text = "Update";
            this.btnUpdate.Click += btnUpdate_Click;
            this.Controls.Add(this.LblMessage);
            this.Controls.Add(this.btnUpdate);

            // Skipping this block leaves Update as the only button. Its position at x 300 sits
            // right of Update, which ends at x 280.
            if (!mandatory)
            {
                this.btnLater = new System.Windows.Forms.Button();
                this.btnLater.Location = new System.Drawing.Point(300, 80);
                this.btnLater.Name = "btnLater";
                this.btnLater.Size = new System.Drawing.Size(80, 22);
                this.btnLater.Text = "Later";
                this.btnLater.Click += btnLater_Click;
                this.Controls.Add(this.btnLater);
            }

            this.ClientSize = new System.Drawing.Size(400, 120);
            this.Name = "UpdateCheckerForm";
            this.Text = "Leads File Monitor Update";
            // The icon is read from the program's base folder at construction, so a missing
            // icon.ico makes the constructor throw before the form can be shown.
            this.Icon = new Icon(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "icon.ico"));
            this.StartPosition = FormStartPosition.CenterScreen;
            // Passing false skips an immediate layout pass; the controls already have fixed
            // locations and sizes.
            this.ResumeLayout(false);
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            // The form stays open after the call. UpdateControllerTests shows that update writes
            // the served exe into the user's Downloads folder.
            updateController.update();
        }

        private void btnLater_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
