#region Using Directives

using System;
using System.Drawing;
using System.Windows.Forms;
#endregion

namespace Requirements.Controls.PopupWindow
{
    /// <summary>
    /// Popup window showing a clickable message text.
    /// </summary>
	public class PopupForm : System.Windows.Forms.Form
    {
        #region Class Members

        protected DataCallback popupCallback;
        Control receiver;
        object argument;

        LinkLabel popupText;

        private System.ComponentModel.Container components = null;

        #endregion
		
        #region Construction and destruction

        /// <summary>
        /// Constructs popup.
        /// </summary>
        public PopupForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

        /// <summary>
        /// Constructs popup using all available parameters.
        /// </summary>
        /// <param name="caption">Popup caption</param>
        /// <param name="popupCallback">Callback invoked on the receiver when the text is clicked</param>
        /// <param name="receiver">Control on which the callback is invoked</param>
        /// <param name="argument">Argument passed to the callback</param>
        public PopupForm(string caption, DataCallback popupCallback, Control receiver, object argument)
            : this()
        {
            popupText.Text = caption;
            this.popupCallback = popupCallback;
            this.argument = argument;
            this.receiver = receiver;
        }

        /// <summary>
        /// Shows the popup in a message loop of its own.
        /// </summary>
        /// <param name="state">Not used.</param>
        public void RunDialog(object state)
        {
            // Blocks the calling thread until the popup closes; PopupManager calls this on a
            // thread pool thread so that the manager's loop is not held up. Not ShowDialog: under
            // Mono a modal loop disables all the program's windows, and a popup disposed while
            // modal leaves them disabled.
            Application.Run(this);
        }

        /// <summary>
        /// Moves the popup to the given location.
        /// </summary>
        /// <param name="location">New location (a Point).</param>
        public void SetLocation(object location)
        {
            Location = (Point)location;
        }

        /// <summary>
        /// Closes and disposes the popup.
        /// </summary>
        public void CloseForm()
        {
            Dispose();
        }

        /// <summary>
        /// Disposes the popup resources.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
		{
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
		
		#region InitializeComponent
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PopupForm));
            popupText = new LinkLabel();
            this.SuspendLayout();
            // 
            // text
            // 
            this.popupText.BackColor = System.Drawing.Color.Transparent;
            this.popupText.CausesValidation = false;
            this.popupText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.popupText.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.popupText.LinkColor = System.Drawing.Color.Black;
            this.popupText.Location = new System.Drawing.Point(0, 0);
            this.popupText.Name = "text";
            this.popupText.Size = new System.Drawing.Size(162, 96);
            this.popupText.TabIndex = 0;
            // Mono's LinkLabel draws no text for a middle or bottom alignment and clips a centred one.
            this.popupText.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.popupText.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(link_OnClick);
 
            // 
            // PopupForm
            // 
            this.AutoScale = false;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.BackgroundImage = (System.Drawing.Image)resources.GetObject("$this.BackgroundImage");
            this.ClientSize = new System.Drawing.Size(162, 96);
            this.Controls.Add(this.popupText);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PopupWindow";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.TopMost = true;
            this.ResumeLayout(false);
		}
		#endregion
		
        /// <summary>
        /// Disable window movement.
        /// </summary>
        /// <param name="e">No parameters needed.</param>
		protected override void OnMove(EventArgs e)
		{
			// Releasing mouse capture on every move ends a drag that the user starts on the title
			// bar.
			Capture = false;
		}

        /// <summary>
        /// Handles a click on the popup text: invokes the callback on the
        /// receiver control and closes the popup.
        /// </summary>
        /// <param name="sender">Not used.</param>
        /// <param name="e">Not used.</param>
        void link_OnClick(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (receiver != null && popupCallback != null)
            {
                try
                {
                    // The callback runs on the receiver's UI thread and is not awaited; any
                    // exception from BeginInvoke, such as the receiver having no handle, is
                    // swallowed so that the popup still closes.
                    receiver.BeginInvoke(popupCallback, argument);
                }
                catch
                {
                }
            }
            // Disabling first is the signal PopupManager reads through IsExpired to drop this
            // popup on its next tick.
            Enabled = false;
            Close();
        }

        /// <summary>
        /// Marks popup as disabled
        /// </summary>
        /// <param name="e"></param>
        protected override void OnClosed(EventArgs e)
        {
            // Disables the form, which is how PopupManager detects a closed popup; base.OnClosed
            // is not called, so Closed handlers are not raised.
            Enabled = false;
        }
    }
}
