using System;
using System.Windows.Forms;

namespace TouchEventServer
{
    /// <summary>
    /// The main window: a log of the program's messages. It starts the TUIO client on UDP port
    /// 3333 with the AppContainer as its listener, and the server that its timer drives.
    /// </summary>
    internal unsafe class Form1 : Form
    {
        internal static Form1 theInstance;
        internal readonly TextBox log = new TextBox();
        private readonly Timer timer = new Timer();
        private TUIO.TuioClient* client;
        private AppContainer* app;
        private ServerSocket* server;

        public Form1()
        {
            theInstance = this;
            Text = "Touch Event Server";
            ClientSize = new System.Drawing.Size(480, 320);
            log.Multiline = true;
            log.ReadOnly = true;
            log.ScrollBars = ScrollBars.Vertical;
            log.Dock = DockStyle.Fill;
            Controls.Add(log);
            timer.Interval = 10;
            timer.Tick += (sender, e) => Module1.ServeTouchEvents(server, app);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            client = Module1.InitTuioClient((TUIO.TuioClient*)Module1.@new((uint)sizeof(TUIO.TuioClient)), Module1.TuioPort);
            app = Module1.InitAppContainer((AppContainer*)Module1.@new((uint)sizeof(AppContainer)));
            server = Module1.OpenServerSocket((ServerSocket*)Module1.@new((uint)sizeof(ServerSocket)), Module1.ServerPort);
            Module1.AddTuioListener(client, app);
            Module1.ConnectTuioClient(client);
            timer.Start();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            timer.Stop();
            Module1.DisconnectTuioClient(client);
            Module1.CloseServer(server);
            base.OnFormClosed(e);
        }

        /// <summary>
        /// Adds a line to the log, on the UI thread whichever thread calls.
        /// </summary>
        internal void msgTxt(sbyte* msg)
        {
            string line = new string(msg);
            if (log.InvokeRequired)
            {
                log.BeginInvoke((Action)(() => log.AppendText(line + Environment.NewLine)));
            }
            else
            {
                log.AppendText(line + Environment.NewLine);
            }
        }
    }
}
