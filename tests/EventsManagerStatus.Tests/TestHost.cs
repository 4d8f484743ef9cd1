using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using EventsManagerStatus.Example;
using EventsManagerStatus.MonitorPanels;
using LandetroAppFramework.UI;

namespace EventsManagerStatus.Tests
{
    /// <summary>
    /// One test's world: its own copy of the shipped data folder, and the example host window with
    /// the Status page in it, pumped on the test's thread.
    /// </summary>
    public sealed class TestHost : IDisposable
    {
        public readonly string DataFolder;
        public HostWindow Window;
        /// <summary>The SQL Server stand-in that the test's connection settings point at, or null.</summary>
        public Database Database;
        private readonly List<string> requests = new List<string>();

        /// <param name="prepare">Changes the data folder copy before the page starts.</param>
        /// <param name="database">Runs the SQL Server stand-in on the data folder, as the start command does.</param>
        public TestHost(Action<string> prepare = null, bool show = true, bool database = true)
        {
            DataFolder = Path.Combine(Path.GetTempPath(), "status-tests", Guid.NewGuid().ToString("N"));
            CopyFolder(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data"), DataFolder);
            selmcrmi.Config.DataFolder = DataFolder;
            Database.UseFreePort(DataFolder);
            if (database)
            {
                Database = new Database(DataFolder);
            }
            if (prepare != null)
            {
                prepare(DataFolder);
            }
            if (show)
            {
                Show();
            }
        }

        public EventsManagerStatusView Page
        {
            get { return Window.Page; }
        }

        /// <summary>Each request that reached the host for another page, as the host logs it.</summary>
        public List<string> Requests
        {
            get { return requests; }
        }

        public void Show()
        {
            Window = new HostWindow(DataFolder);
            Window.Framework.RequestSent += line => requests.Add(line);
            Window.Show();
            Pump(500);
        }

        /// <summary>Runs the message loop for a while.</summary>
        public static void Pump(int milliseconds)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>Runs the message loop until the condition holds; fails after the timeout.</summary>
        public static void WaitFor(Func<bool> condition, string what, int timeoutMilliseconds = 15000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > timeoutMilliseconds)
                {
                    throw new TimeoutException("Timed out waiting for " + what);
                }
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Runs the action, answering the message boxes it opens with their default button; returns
        /// their texts.
        /// </summary>
        public static List<string> AnswerMessageBoxes(Action action)
        {
            List<string> texts = new List<string>();
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                foreach (Form form in new List<Form>(OpenForms()))
                {
                    if (form.Name == "MsgBox" && form.Visible)
                    {
                        texts.Add(form.Controls["lblMessage"].Text);
                        form.DialogResult = DialogResult.OK;
                    }
                }
            };
            timer.Start();
            try
            {
                action();
                Pump(300);
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
            return texts;
        }

        public static IEnumerable<Form> OpenForms()
        {
            foreach (Form form in Application.OpenForms)
            {
                yield return form;
            }
        }

        /// <summary>Clicks the view button of the page's view tool strip that has this text.</summary>
        public void ClickViewButton(string text)
        {
            ToolStrip toolStrip = Find<ToolStrip>(Page, "toolStripViews");
            foreach (ToolStripItem item in toolStrip.Items)
            {
                if (item.Text == text)
                {
                    item.PerformClick();
                }
            }
            Pump(200);
        }

        /// <summary>The view that the page shows now.</summary>
        public Views.StatusView CurrentView
        {
            get { return (Views.StatusView)Find<Panel>(Page, "panelMain").Controls[0]; }
        }

        /// <summary>The panel of that name in the view that shows it.</summary>
        public T PanelOf<T>(Views.StatusView view) where T : MonitorPanel
        {
            foreach (MonitorPanel panel in view.PanelsList)
            {
                if (panel is T)
                {
                    return (T)panel;
                }
            }
            return null;
        }

        /// <summary>The control of that name under root.</summary>
        public static T Find<T>(Control root, string name) where T : Control
        {
            return (T)root.Controls.Find(name, true)[0];
        }

        /// <summary>The controls of that type under root, in depth-first order.</summary>
        public static List<T> FindAll<T>(Control root) where T : Control
        {
            List<T> found = new List<T>();
            foreach (Control child in root.Controls)
            {
                if (child is T)
                {
                    found.Add((T)child);
                }
                found.AddRange(FindAll<T>(child));
            }
            return found;
        }

        /// <summary>The value of a private field of the target.</summary>
        public static object Field(object target, string name)
        {
            return target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        /// <summary>Raises one tick of a timer that the owner keeps in the named field.</summary>
        public static void Tick(object owner, string timerField)
        {
            object timer = Field(owner, timerField);
            typeof(System.Windows.Forms.Timer).GetMethod("OnTick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(timer, new object[] { EventArgs.Empty });
        }

        /// <summary>Calls a method of the target that the test cannot reach, such as OnDateSelected.</summary>
        public static object Call(object target, string method, params object[] args)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                MethodInfo info = type.GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (info != null)
                {
                    return info.Invoke(target, args);
                }
            }
            throw new MissingMethodException(target.GetType().Name, method);
        }

        /// <summary>Moves the mouse over the control until a hint shows; returns its text, or null.</summary>
        public static string Hover(Control control)
        {
            for (int y = 2; y < control.Height; y += 3)
            {
                for (int x = 2; x < control.Width; x += 3)
                {
                    Call(control, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, x, y, 0));
                    foreach (Form form in OpenForms())
                    {
                        if (form.Name == "ToolTipControllerHint" && form.Visible)
                        {
                            return form.Text;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>Runs the action, answering the file dialog it opens with this file name.</summary>
        public static void AnswerFileDialog(string fileName, Action action)
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 200;
            timer.Tick += delegate
            {
                foreach (Form form in new List<Form>(OpenForms()))
                {
                    if (form.GetType().Name == "DialogForm" && form.Visible)
                    {
                        timer.Stop();
                        foreach (ComboBox combo in FindAll<ComboBox>(form))
                        {
                            if (combo.GetType() == typeof(ComboBox) && !combo.Text.Contains("(*."))
                            {
                                combo.Text = fileName;
                            }
                        }
                        foreach (Button button in FindAll<Button>(form))
                        {
                            if (button.Text == "Save" || button.Text == "Open")
                            {
                                button.PerformClick();
                            }
                        }
                    }
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
        }

        /// <summary>
        /// Waits until the page and every panel have had no background work running for a second
        /// (but the page's queues, which run every second), so that the refreshes that the page's
        /// start set off are over.
        /// </summary>
        public void Settle()
        {
            List<System.ComponentModel.BackgroundWorker> workers = Workers(Page);
            foreach (FieldInfo field in Page.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance))
            {
                Views.StatusView view = field.GetValue(Page) as Views.StatusView;
                if (view != null)
                {
                    foreach (MonitorPanel panel in view.PanelsList)
                    {
                        workers.AddRange(Workers(panel));
                        foreach (Control child in FindAll<UserControl>(panel))
                        {
                            workers.AddRange(Workers(child));
                        }
                    }
                }
            }
            Stopwatch idle = Stopwatch.StartNew();
            WaitFor(() =>
            {
                if (workers.Exists(w => w.IsBusy))
                {
                    idle.Restart();
                }
                return idle.ElapsedMilliseconds > 1000;
            }, "the page's background work to end", 30000);
        }

        private static List<System.ComponentModel.BackgroundWorker> Workers(object owner)
        {
            List<System.ComponentModel.BackgroundWorker> workers = new List<System.ComponentModel.BackgroundWorker>();
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    System.ComponentModel.BackgroundWorker worker = field.GetValue(owner) as System.ComponentModel.BackgroundWorker;
                    if (worker != null && !field.Name.EndsWith("Queue"))
                    {
                        workers.Add(worker);
                    }
                }
            }
            return workers;
        }

        /// <summary>Waits until the backend panel has found the database and told the page so.</summary>
        public void DatabaseUp()
        {
            Views.StatusView general = (Views.StatusView)Field(Page, "generalStatusView");
            Control status = PanelOf<BackendStatusMonitorPanel>(general).Controls.Find("lblDatabaseStatus", true)[0];
            WaitFor(() => status.Text == "Database running", "the backend panel to report the database");
            Pump(200);
        }

        public void Dispose()
        {
            if (Window != null && !Window.IsDisposed)
            {
                Window.Close();
                Window.Dispose();
                Pump(100);
            }
            if (Database != null)
            {
                Database.Dispose();
            }
            try
            {
                if (Environment.GetEnvironmentVariable("KEEP_TEST_DATA") == null) Directory.Delete(DataFolder, true);
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }

        private static void CopyFolder(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
            {
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            }
            foreach (string folder in Directory.GetDirectories(from))
            {
                CopyFolder(folder, Path.Combine(to, Path.GetFileName(folder)));
            }
        }
    }
}
