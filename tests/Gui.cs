using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

// Windows of tests running side by side under Mono answer and block each other's modal boxes: one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Driving windows in tests: finding controls, raising their events, answering the modal boxes
    /// an action opens.
    /// </summary>
    public static class Gui
    {
        public static IEnumerable<T> All<T>(Control root) where T : Control
        {
            foreach (Control c in root.Controls)
            {
                if (c is T)
                    yield return (T)c;
                foreach (T inner in All<T>(c))
                    yield return inner;
            }
        }

        /// <summary>
        /// Calls a protected On... method of a control, as a user's click or key press would.
        /// </summary>
        public static void Raise(Control control, string onMethod, EventArgs e)
        {
            MethodInfo method = control.GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .First(m => m.Name == onMethod && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(e));
            method.Invoke(control, new object[] { e });
            Application.DoEvents();
        }

        /// <summary>
        /// Types text into a control as the window system hands keys on: for each character a
        /// key-down, the character and a key-up message ('\r' is Enter).
        /// </summary>
        public static void Type(Control control, string text)
        {
            MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);
            foreach (char ch in text)
            {
                Keys key = ch == '\r' ? Keys.Return : (Keys)char.ToUpperInvariant(ch);
                foreach (int msg in new[] { 0x100, 0x102, 0x101 }) // WM_KEYDOWN, WM_CHAR, WM_KEYUP
                    wndProc.Invoke(control, new object[] { Message.Create(control.Handle, msg, (IntPtr)(msg == 0x102 ? ch : (int)key), IntPtr.Zero) });
            }
            Application.DoEvents();
        }

        /// <summary>
        /// Runs act while a timer answers every modal box it opens with the button named answer (OK
        /// where there is none); a file dialog gets fileName and its Open/Save button (Cancel without one). Returns the
        /// message boxes' captions in order.
        /// </summary>
        public static List<string> Answer(Action act, DialogResult answer = DialogResult.OK, string fileName = null)
        {
            List<string> captions = new List<string>();
            HashSet<Form> handled = new HashSet<Form>();
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 20 })
            {
                timer.Tick += (s, e) =>
                {
                    Form box = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && !f.InvokeRequired && !handled.Contains(f));
                    List<Button> buttons = box == null ? new List<Button>() : box.Controls.OfType<Button>().ToList();
                    Button accept = buttons.FirstOrDefault(b => b.Text == "Open" || b.Text == "Save");
                    Button pick = buttons.FirstOrDefault(b => b.Text.Replace("&", "") == answer.ToString()) ?? buttons.FirstOrDefault(b => b.Text.Replace("&", "") == "OK");
                    // A modal form with no such button (the dialog under test itself) is no box to answer.
                    if (accept == null && pick == null)
                        return;
                    handled.Add(box);
                    if (accept != null)
                    {
                        if (fileName != null)
                            box.Controls.OfType<ComboBox>().Last(c => c.GetType() == typeof(ComboBox)).Text = fileName;
                        (fileName != null ? accept : buttons.First(b => b.Text == "Cancel")).PerformClick();
                        return;
                    }
                    captions.Add(box.Text);
                    pick.PerformClick();
                };
                timer.Start();
                act();
                Application.DoEvents();
            }
            return captions;
        }
    
        /// <summary>
        /// Serves body at path (/file) on a free port of 127.0.0.1 (other paths answer 404), each
        /// answer after delay ms; returns the server's address.
        /// </summary>
        public static string Serve(byte[] body, string path = "/file", int delay = 0)
        {
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            HttpListener server = new HttpListener();
            server.Prefixes.Add("http://127.0.0.1:" + port + "/");
            server.Start();
            new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext c = server.GetContext();
                    Thread.Sleep(delay);
                    c.Response.StatusCode = c.Request.Url.AbsolutePath == path ? 200 : 404;
                    c.Response.ContentLength64 = c.Response.StatusCode == 200 ? body.Length : 0;
                    c.Response.OutputStream.Write(body, 0, (int)c.Response.ContentLength64);
                    c.Response.Close();
                }
            }) { IsBackground = true }.Start();
            return "http://127.0.0.1:" + port + "/";
        }
    }
}
