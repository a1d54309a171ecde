// Stands in for PaperPlaneTools' native Alert dialog: printed and kept open until the host presses one of its buttons.
using System;
using System.Collections.Generic;

namespace PaperPlaneTools
{
    public class Alert
    {
        public static List<Alert> Open = new List<Alert>();
        readonly string title, message;
        readonly List<KeyValuePair<string, Action>> buttons = new List<KeyValuePair<string, Action>>();

        public Alert(string title, string message)
        {
            this.title = title;
            this.message = message;
        }

        public Alert SetPositiveButton(string label, Action action = null)
        {
            buttons.Add(new KeyValuePair<string, Action>(label, action));
            return this;
        }

        /// <summary>
        /// Negative and neutral buttons join the same list as positive ones, so any number can be
        /// added; the native dialog has one of each kind.
        /// </summary>
        public Alert SetNegativeButton(string label, Action action = null)
        {
            return SetPositiveButton(label, action);
        }

        public Alert SetNeutralButton(string label, Action action = null)
        {
            return SetPositiveButton(label, action);
        }

        public void Show()
        {
            Open.Add(this);
            Console.WriteLine(this);
        }

        public static bool Press(string label)
        {
            foreach (Alert a in Open)
            {
                foreach (var b in a.buttons)
                {
                    if (b.Key == label)
                    {
                        Open.Remove(a);
                        b.Value?.Invoke();
                        return true;
                    }
                }
            }
            return false;
        }

        public override string ToString()
        {
            string s = "[Alert] " + title + " | " + message + " |";
            foreach (var b in buttons)
                s += " [" + b.Key + "]";
            return s;
        }
    }
}
