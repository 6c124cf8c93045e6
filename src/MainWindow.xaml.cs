/*
 * Keeps the computer and its display from idling into sleep through the SetThreadExecutionState
 * call, and offers a tray icon to switch this on and off. The constructor hides the window, starts
 * a 10-second timer, shows the tray icon and turns keep-awake on. While keep-awake is on, each
 * timer tick requests it again. Double-clicking the tray icon flips the alive flag, the icon image
 * and the timer together, so those three stay in step.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Win8LockStop
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region PInvoke

        //PInvoke declaration for SetThreadExecutionState Win32 API  
        [FlagsAttribute]
        public enum EXECUTION_STATE : uint
        {
            ES_AWAYMODE_REQUIRED = 0x00000040,
            /// <summary>
            /// With ES_CONTINUOUS the requested state lasts until the next call that includes
            /// ES_CONTINUOUS.
            /// </summary>
            ES_CONTINUOUS = 0x80000000,
            ES_DISPLAY_REQUIRED = 0x00000002,
            ES_SYSTEM_REQUIRED = 0x00000001
        }

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        static extern EXECUTION_STATE SetThreadExecutionState(EXECUTION_STATE esFlags);

        #endregion

        private DispatcherTimer dispatchTimer;   
        private NotifyIcon trayIcon;
        /// <summary>
        /// True while keep-awake is requested; the double-click handler reads it to pick the
        /// direction of the toggle.
        /// </summary>
        private Boolean alive;

        public MainWindow()
        {
            InitializeComponent();

            this.Visibility = Visibility.Hidden;

            KeepAlivePrep();
            CreateTrayIcon();
            KeepAlive(true);
        }

        private void KeepAlive(Boolean enabledDisabled)
        {
            switch (enabledDisabled)
            {
                case true:
                    //Stops Windows from going to sleep  
                    alive = true;
                    // Requesting both the system and the display keeps the machine awake and the
                    // screen on.
                    SetThreadExecutionState(EXECUTION_STATE.ES_CONTINUOUS | EXECUTION_STATE.ES_SYSTEM_REQUIRED | EXECUTION_STATE.ES_DISPLAY_REQUIRED);
                    break;

                // ES_CONTINUOUS on its own clears the earlier system and display requirements.
                case false:
                    //Clears Windows requirement to stay awake  
                    SetThreadExecutionState(EXECUTION_STATE.ES_CONTINUOUS);
                    alive = false;
                    break;
            }
        }
        
        private void KeepAlivePrep()
        {
            dispatchTimer = new DispatcherTimer();
            dispatchTimer.Tick += new EventHandler(dispatchTimer_Tick);
            // Hours, minutes, seconds: 0,0,10 gives a tick every 10 seconds.
            dispatchTimer.Interval = new TimeSpan(0,0,10);
            dispatchTimer.Start();
        }
        
        private void CreateTrayIcon()
        {
            trayIcon = new NotifyIcon();
            trayIcon.Icon = Properties.Resources.mouse;
            trayIcon.DoubleClick += new EventHandler(trayIcon_DoubleClick);
            trayIcon.Visible = true;
            trayIcon.ShowBalloonTip(500, "Win8 LockStop", "Now Running", ToolTipIcon.None);
        }

        private void trayIcon_DoubleClick(Object sender, EventArgs e)
        {
            if (alive == true)
            {
                KeepAlive(false);
                trayIcon.Icon = Properties.Resources.mouse_disabled;
                // The timer must stop here, or its next tick would call KeepAlive(true) and undo
                // the switch-off.
                dispatchTimer.Stop();
            }
            else
            {
                KeepAlive(true);
                trayIcon.Icon = Properties.Resources.mouse;
                dispatchTimer.Start();
            }
        }
        
        private void dispatchTimer_Tick(Object sender, EventArgs e)
        {
            KeepAlive(true);
        }
    }
}
