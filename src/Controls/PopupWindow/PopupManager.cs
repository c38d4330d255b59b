#region Using Directives

using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

#endregion

namespace Requirements.Controls.PopupWindow
{
    /// <summary>
    /// Manages a queue of popup windows which are shown stacked above the
    /// bottom of the primary screen's working area.
    /// </summary>
    public class PopupManager : Component
    {
        #region Class Members

        // Thread which animates the popups
        private Thread messageLoopThread;

        // Designer container
        private System.ComponentModel.Container components = null;

        // Collection for pending popups
        protected Queue pendingQueue = new Queue();

        // Collection of popups that currently displaying
        protected ArrayList activePopups = new ArrayList();

        // Maximum popups count which can display at one time
        protected int maxVisible = 5;

        // Default popup timeout (in sec)
        protected int defaultDuration = 12;

        // Popup movement speed (pixels per step)
        protected int slideStep = 1;

        // popup settings
        protected int tickInterval = 1;
        /// <summary>
        /// Gap in pixels kept between stacked popups and between the lowest popup and the bottom of
        /// the working area.
        /// </summary>
        protected int spacing = 5;

        /// <summary>
        /// Manual reset, so once set it stays signalled and the loop keeps ticking until no popup
        /// is active; it is reset only at the end of a tick with an empty active list.
        /// </summary>
        ManualResetEvent startEvent = new ManualResetEvent(false);

        // Set by Dispose to end the loop thread
        volatile bool stopLoop = false;

        protected bool showTimestamp = false;
        protected string defaultTitle = "Info";

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets maximum popups cout which can display at time
        /// </summary>
        public int maxDisplayCount
        {
            get { return maxVisible; }
            set
            {
                maxVisible = value;
            }
        }

        /// <summary>
        /// Gets or sets default popup timeout (in sec)
        /// </summary>
        public int popupDefaultTimeout
        {
            get
            {
                return defaultDuration;
            }
            set
            {
                // Zero or negative values are ignored, so the previous timeout stays in effect.
                if (value > 0)
                    defaultDuration = value;
            }
        }

        /// <summary>
        /// Gets or sets popup movement speed
        /// </summary>
        public int popupMaxSpeed
        {
            get
            {
                return slideStep;
            }
            set
            {
                // A step of zero would stop popups sliding, so only positive values are taken.
                if (value > 0)
                    slideStep = value;
            }
        }

        /// <summary>
        /// Gets or sets the popup animation speed
        /// </summary>
        public int popupSpeed
        {
            get
            {
                return tickInterval;
            }
            set
            {
                // Used both as the sleep per tick in milliseconds and as the divisor when
                // converting a timeout to ticks, so zero makes Show throw on the division.
                tickInterval = value;
            }
        }

        /// <summary>
        /// Gets or sets border size between popups and other objects on the screen
        /// </summary>
        public int popupBorderSize
        {
            get
            {
                return spacing;
            }
            set
            {
                // Only 0 to 4 are accepted; any other value leaves the current spacing unchanged.
                if (value >= 0 && value < 5)
                    spacing = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the popup text should be highlighted using the popup creation time.
        /// </summary>
        public bool highlightPopupText
        {
            get
            {
                return showTimestamp;
            }
            set
            {
                showTimestamp = value;
            }
        }

        /// <summary>
        /// Gets or sets the popup name used if hightlighted.
        /// </summary>
        public string popupName
        {
            get
            {
                return defaultTitle;
            }
            set
            {
                defaultTitle = value;
            }
        }
        #endregion

        #region Construction destruction

        /// <summary>
        /// Constructs new PopupManager class using externally created container
        /// </summary>
        /// <param name="container"></param>
        public PopupManager(IContainer container)
            : this()
        {
            container.Add(this);
        }

        /// <summary>
        /// Constructs new PopupManager class using internal container
        /// </summary>
        public PopupManager()
        {
            InitializeComponent();
            // The loop thread starts here, so every instance owns a thread that runs until the
            // instance is disposed.
            startPopups();
        }

        /// <summary>
        /// Starts the popup thread.
        /// </summary>
        void startPopups()
        {
            // Create new thread to manipulate the popups
            messageLoopThread = new Thread(new ThreadStart(MessageLoop));
            messageLoopThread.Name = "popMessageLoop";

            // The popup thread is a background thread:
            // it will be just aborted once the main thread is finished
            messageLoopThread.IsBackground = true;

            // start thread
            messageLoopThread.Start();
        }
        #endregion

        #region Public interface

        /// <summary>
        /// Creates popup with specified caption and timeout
        /// </summary>
        /// <param name="caption">Caption</param>
        /// <param name="linkControl">Target control</param>
        /// <param name="linkCallback">Target property</param>
        /// <param name="linkArgument">Target property argument</param>
        /// <param name="ttl">Message timeout (in seconds)</param>
        public void Show(string caption, Control linkControl, DataCallback linkCallback, object linkArgument, int ttl)
        {
            PopupForm popupForm = new PopupForm(caption, linkCallback, linkControl, linkArgument);

            // define the popup name if needed
            if (showTimestamp)
                popupForm.Text = defaultTitle + " " + DateTime.Now.ToLongTimeString();
            else
                popupForm.Text = "Information";
            
            // Convert ttl from seconds to ticks
            int ttlTicks = ttl * 1000 / tickInterval;
            QueuedPopup queuedPopup = new QueuedPopup(popupForm, ttlTicks);

            // The queue is shared with the loop thread, which dequeues under the same lock.
            lock (this)
            {
                pendingQueue.Enqueue(queuedPopup);
            }
            // Sets the event after enqueuing, so the loop wakes and sees the new entry on its next
            // pass.
            startEvent.Set();
        }

        public void Show(string caption, Control linkControl, DataCallback linkCallback, object linkArgument)
        {
            Show(caption, linkControl, linkCallback, linkArgument, this.defaultDuration);
        }

        public void Show(string caption)
        {
            Show(caption, null, null, null, defaultDuration);
        }

        public void Show(string caption, int ttl)
        {
            Show(caption, null, null, null, ttl);
        }
        #endregion

        #region Misc
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
                stopLoop = true;
                startEvent.Set();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
        }
        #endregion

        #region Internal logic

        /// <summary>
        /// Main message loop, supporting popup animation
        /// </summary>
        void MessageLoop() // Method will be started on popup processing thread
        {
            while (!stopLoop) // Loop until the manager is disposed
            {
                // Blocks only while the event is reset, that is, when nothing is active; otherwise
                // this returns at once and the loop runs once per tick.
                startEvent.WaitOne(); // wait for signal

                // Remove expired popups
                QueuedPopup queuedPopup;
                ArrayList disposePopups = new ArrayList();
                // IsExpired counts down a tick on each call, so it must be called exactly once per
                // popup per pass.
                foreach (QueuedPopup popup in activePopups)
                {
                    if (popup.IsExpired())
                    {
                        // A form not yet created or already disposing has no handle to invoke on;
                        // it is still dropped from the list below.
                        if (popup.Popup.Created && !popup.Popup.Disposing)
                            popup.Popup.BeginInvoke(new VoidCallback(popup.Popup.CloseForm));

                        disposePopups.Add(popup);
                    }
                }
                // Removal waits for a second pass because an ArrayList cannot be changed while it
                // is being enumerated.
                foreach (QueuedPopup popup in disposePopups)
                    activePopups.Remove(popup);

                // Add new popup
                if ((activePopups.Count < maxVisible) && (pendingQueue.Count > 0))
                {
                    lock (this)
                    {
                        queuedPopup = (QueuedPopup)pendingQueue.Dequeue();
                    }
                    activePopups.Add(queuedPopup);
                }

                // Calculate new popup locations
                {
                    // Stacking starts at the bottom edge of the primary screen's working area;
                    // each popup is placed above the top returned for the one before it.
                    int prev_top = Screen.PrimaryScreen.WorkingArea.Bottom;
                    foreach (QueuedPopup popup in activePopups)
                        prev_top = ArrangePopup(popup, prev_top);
                }

                Thread.Sleep(tickInterval);
                // Reset the startEvent when no popup is displayed or waiting. The check and the
                // Reset run under the queue's lock, so a popup that Show queues either is seen here
                // or sets the event after the Reset.
                lock (this)
                {
                    if (activePopups.Count == 0 && pendingQueue.Count == 0)
                        startEvent.Reset();
                }
            }
        }


        /// <summary>
        /// Internal popup tag for this.activePopups collection
        /// </summary>
        protected class QueuedPopup
        {
            /// <summary>
            /// Points to PopupForm instance
            /// </summary>
            public PopupForm Popup;

            /// <summary>
            /// Remaining ticks until the popup expires
            /// </summary>
            protected int remainingTicks;

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="popup"></param>
            /// <param name="ticks"></param>
            public QueuedPopup(PopupForm popup, int ticks)
            {
                Popup = popup;
                remainingTicks = ticks;
            }
            public bool isPositioned = false;

            /// <summary>
            /// Checks for expiration
            /// Return true, if this popup can be removed
            /// </summary>
            /// <returns></returns>
            public bool IsExpired()
            {
                // Remove canceled popups
                if (Popup.Enabled == false)
                    return true;

                // Check for expiring
                if (--remainingTicks < 0)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Calculate new position and shows popup
        /// Called from MessageLoop
        /// </summary>
        /// <param name="queuedPopup">popup tag</param>
        /// <param name="prev_top">new y top if popup is invisible</param>
        /// <returns>new y top</returns>
        protected int ArrangePopup(QueuedPopup queuedPopup, int prev_top)
        {
            int dy = 0;
            PopupForm popup = queuedPopup.Popup;
            // The bottom edge is compared with prev_top because each popup's bottom should settle
            // spacing above the top of the one below.
            int currentBottom = popup.DesktopBounds.Bottom;
            if (!queuedPopup.isPositioned)
            {
                // First placement drops the popup straight into its slot, flush right on the
                // working area, without sliding.
                int calcTop = prev_top - popup.Height - spacing;
                popup.Location =
                    new Point(
                        Screen.PrimaryScreen.WorkingArea.Right - popup.Width,
                        calcTop);

                // Set before the dialog is queued, so later ticks slide the popup rather than
                // opening it again.
                queuedPopup.isPositioned = true;
                // Show Popup at it's top location
                ThreadPool.QueueUserWorkItem(new WaitCallback(popup.RunDialog));

                // Don't count hidden popup
                return calcTop;
            }

            // Calculate new popup Left and Top, appropriate with prev_top value
            dy = Math.Abs(prev_top - spacing - currentBottom);
            // Moves at most slideStep pixels per tick toward the target, up or down; a smaller
            // gap is closed in one step. For example, with a gap of 7 and a step of 1 it takes
            // 7 ticks, while a gap of 0 gives dy 0.
            dy = (dy > slideStep) ? slideStep * Math.Sign(prev_top - spacing - currentBottom) : (prev_top - spacing - currentBottom);

            Point pt = new Point(popup.Location.X, popup.Location.Y + dy);

            if (popup.Created && !popup.Disposing)
            {
                // Location must be set on the thread that owns the form's handle, so it goes
                // through BeginInvoke; the top returned below is read before that move is applied.
                popup.BeginInvoke(new PopupDataHandler(popup.SetLocation), pt);
                // Return updated Top
                return popup.DesktopBounds.Top;
            }
            // A popup without a live handle takes no space, so the next one stacks at the same
            // prev_top.
            return prev_top;
        }
        #endregion
    }
}
