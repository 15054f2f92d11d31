using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// The pages share static state (settings, global parameter sets, files): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SolarDisplayConfigurator.Tests
{
    /// <summary>
    /// Helpers for driving the program's forms in tests.
    /// </summary>
    internal static class TestSupport
    {
        /// <summary>
        /// Runs the action and answers every modal message box it opens with the given button
        /// (found by its text, e.g. "OK", "Retry", "Cancel"); returns the texts the boxes showed
        /// (collected in the given list, if any, while the action runs).
        /// </summary>
        public static List<string> AnswerMessageBoxes(Action action, string button = "OK", List<string> texts = null)
        {
            texts = texts ?? new List<string>();
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (!box.GetType().Name.Contains("MessageBox"))
                        continue;
                    // Mono's message box draws its text itself and keeps it in a string field.
                    var fields = box.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
                        .Where(f => f.FieldType == typeof(string)).Select(f => (string)f.GetValue(box));
                    texts.Add(string.Join(" ", fields.Where(t => !string.IsNullOrEmpty(t))));
                    Button answer = AllControls(box).OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == button)
                        ?? AllControls(box).OfType<Button>().First();
                    answer.PerformClick();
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
            return texts;
        }

        public static Button Button(Form page, string name)
        {
            return (Button)AllControls(page).Single(c => c.Name == name);
        }

        public static IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in AllControls(child))
                    yield return grandChild;
            }
        }

        /// <summary>
        /// Lets the message loop run until the condition holds or the time is up.
        /// </summary>
        public static bool PumpUntil(Func<bool> condition, int timeoutMs = 20000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (!condition())
            {
                if (DateTime.Now > end)
                    return false;
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            return true;
        }
    }
}
