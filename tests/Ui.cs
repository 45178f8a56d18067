/*
 * Runs every test body on one dedicated STA thread with a Windows Forms message loop, after
 * pointing the cache file and the XDG_CONFIG_HOME variable at a temporary folder for this process.
 * Run rewrites the cache file and marshals the body onto that thread, then rethrows any failure on
 * the caller's thread. The remaining helpers create modules through the registry and announce the
 * connection. They show controls on forms, search control trees by type, pump messages, call
 * protected event methods and close message boxes by timer. Parallel test runs are disabled, since
 * all tests share this thread, the file and static module state.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

using PELDEBEX.Client.Access.Cache;
using PELDEBEX.Client.Entity;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Default.EventArgs;
using PELDEBEX.Client.Framework.Default.Types;
using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
using PELDEBEX.Client.Main.BusinessPanel;
using PELDEBEX.Library.FormLibrary;
using PELDEBEX.ServerCluster.Object;

using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PELDEBEX.Tests
{
    /// <summary>
    /// Runs the tests on one UI thread, on a cache file of their own
    /// </summary>
    internal static class Ui
    {
        /// <summary>
        /// Current user 1 owns contacts 1, 3 and 4 and company 1. User 2 owns contact 2 and company
        /// 2. Categories and the project have no owner, and category 2 and contacts 3 and 4 have
        /// parents.
        /// </summary>
        public const string Data = """
            <cache currentUser="1">
              <user id="1" name="Anna" />
              <user id="2" name="Piotr" />
              <entity type="Contact" id="1" name="Jan" owner="1" />
              <entity type="Contact" id="2" name="Tomasz" owner="2" />
              <entity type="Contact" id="3" name="Kasia" owner="1" parent="2" />
              <entity type="Contact" id="4" name="Marek" owner="1" parent="1" />
              <entity type="Company" id="1" name="Budmax" owner="1" />
              <entity type="Company" id="2" name="Elektron" owner="2" />
              <entity type="Category" id="1" name="Customers" />
              <entity type="Category" id="2" name="Key customers" parent="1" />
              <entity type="Project" id="1" name="Website" />
            </cache>
            """;

        /// <summary>
        /// This control is created on the UI thread, and Invoke on it runs code there.
        /// </summary>
        private static readonly Control host;

        static Ui()
        {
            // The process id keeps concurrent test processes from sharing one folder.
            string folder = Path.Combine(Path.GetTempPath(), "PELDEBEX.Tests." + Process.GetCurrentProcess().Id);
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
            Shared.FileName = Path.Combine(folder, "Cache.xml");

            using ManualResetEvent ready = new(false);
            Control created = null;
            Thread thread = new(() =>
            {
                created = new Control();
                // Reading Handle forces the window handle to be created. Control.Invoke needs a
                // handle and would throw without one.
                _ = created.Handle;
                ready.Set();
                // Runs a message loop with no main form, so the thread keeps handling messages
                // until the process ends.
                Application.Run();
            }) { IsBackground = true };
            // Windows Forms requires STA, for example for drag and drop and the clipboard.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // The wait ensures the handle exists before host is assigned and the first Invoke
            // happens.
            ready.WaitOne();
            host = created;
        }

        /// <summary>
        /// Runs the test's body on the UI thread, on a fresh copy of the data
        /// </summary>
        public static void Run(Action body)
        {
            ExceptionDispatchInfo error = null;
            host.Invoke(new Action(() =>
            {
                try
                {
                    // Each test starts from the same data, even after a test rewrote the file.
                    File.WriteAllText(Shared.FileName, Data);
                    body();
                }
                catch (Exception e)
                {
                    // The exception is captured rather than left to propagate through Invoke. It
                    // is rethrown below on the caller's thread with its original stack trace.
                    error = ExceptionDispatchInfo.Capture(e);
                }
            }));
            error?.Throw();
        }

        public static void Connect(ConnectionStatus status, FrmProgress progress = null)
        {
            ModuleInfoCollection.DefaultModule.RaiseSupportedEvent(EventTopicNames.DatabaseConnectStatusChanged, null, new ConnectionStatusEventArgs(status, progress));
        }

        /// <summary>
        /// Handles the UI thread's messages for a while
        /// </summary>
        public static void Pump(int milliseconds)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // Runs pending messages and timers in 5 ms steps. For example, 50 ms gives about ten
            // rounds.
            while (watch.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }
        }

        /// <summary>
        /// Module created through the registry, after which the connection is announced, as the
        /// start does; a panel is secondary, as in FrmChooseEntity
        /// </summary>
        public static T Create<T>(string name, LoadOptionsArgs options = null)
        {
            // The second argument is true only for the chooser dialog, which marks the module as
            // secondary.
            T module = (T)ModuleInfoCollection.InstanceOf()["Main.BusinessPanel.Modules." + name]
                .CreateModule(options ?? new LoadOptionsArgs(true, true, true, true, true), typeof(T) == typeof(FrmChooseEntity));
            Connect(ConnectionStatus.Connected);
            return module;
        }

        public static CtrlBusinessPanel Panel(LoadOptionsArgs options = null)
        {
            return Create<CtrlBusinessPanel>("ctrlBusinessPanel", options);
        }

        /// <summary>
        /// Shows the control on a form of its own
        /// </summary>
        public static Form Show(Control control)
        {
            // Disposing the returned form also disposes the control on it.
            Form form = new() { Width = 500, Height = 500 };
            control.Dock = DockStyle.Fill;
            form.Controls.Add(control);
            form.Show();
            // Lets layout and load handlers run before the caller inspects the control.
            Pump(50);
            return form;
        }

        public static T Find<T>(Control root) where T : Control
        {
            return All(root).OfType<T>().FirstOrDefault();
        }

        public static CtrlHashPanel List(Control root, EntityType type)
        {
            // Answers null when no list of that type has been built yet.
            return All(root).OfType<CtrlHashPanel>().FirstOrDefault(list => list.PanelEntityType == type);
        }

        public static ListView Rows(Control root, EntityType type)
        {
            return Find<ListView>(List(root, type));
        }

        public static string[] Names(Control root, EntityType type)
        {
            return Rows(root, type).Items.Cast<ListViewItem>().Select(item => item.Text).ToArray();
        }

        public static string[] Selected(Control root, EntityType type)
        {
            return Rows(root, type).SelectedItems.Cast<ListViewItem>().Select(item => item.Text).ToArray();
        }

        private static IEnumerable<Control> All(Control root)
        {
            // Walks the tree in pre-order, root first, so Find answers the outermost match.
            return new[] { root }.Concat(root.Controls.Cast<Control>().SelectMany(All));
        }

        /// <summary>
        /// Calls a protected On... method, as Windows Forms does on user input
        /// </summary>
        public static void Raise(Control control, string method, EventArgs e)
        {
            // The method must take exactly the argument's runtime type. If no such method exists,
            // nothing is called.
            control.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, [e.GetType()], null)?.Invoke(control, [e]);
        }

        /// <summary>
        /// Runs the action while a timer closes each message box that it opens
        /// </summary>
        /// <returns>The texts of the message boxes closed.</returns>
        public static List<string> ClosingMessageBoxes(Action action)
        {
            List<string> texts = [];
            using System.Windows.Forms.Timer timer = new() { Interval = 50 };
            // The timer ticks inside the modal loop that a message box runs, so it can close boxes
            // that action is still waiting on.
            timer.Tick += (sender, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(form => form.GetType().Name.Contains("MessageBox")).ToList())
                {
                    // The box's text is not public, so all of the box's private string fields are
                    // joined with line breaks. A test checks only that the result contains certain
                    // words.
                    texts.Add(string.Join("\n", box.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
                        .Where(field => field.FieldType == typeof(string)).Select(field => field.GetValue(box))));
                    box.Close();
                }
            };
            timer.Start();
            action();
            return texts;
        }
    }
}
