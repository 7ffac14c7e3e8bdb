// Stands in for the Crad Actions library (Crad.Windows.Forms.Actions), which is not served on NuGet.
// Only the members this project calls: an item bound with ActionList.SetAction mirrors its action's
// Text, Image, ToolTipText, Enabled and Visible, and a click on it raises the action's Execute while
// the action is enabled. The list raises Update (its own, then each action's) on Application.Idle
// once the form it serves is up.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Crad.Windows.Forms.Actions
{
    /// <summary>
    /// A command whose look is copied to the items bound to it. A text or image that is null leaves
    /// the item's own one in place.
    /// </summary>
    public class Action : Component
    {
        private string text;
        private string toolTipText;
        private Image image;
        private bool enabled = true;
        private bool visible = true;
        internal readonly List<Component> Targets = new List<Component>();

        public event EventHandler Execute;
        public event EventHandler Update;

        public string Text
        {
            get { return text; }
            set { if (value != text) { text = value; Push(true, false, false, false, false); } }
        }

        public Image Image
        {
            get { return image; }
            set { if (value != image) { image = value; Push(false, true, false, false, false); } }
        }

        public string ToolTipText
        {
            get { return toolTipText; }
            set { if (value != toolTipText) { toolTipText = value; Push(false, false, true, false, false); } }
        }

        public bool Enabled
        {
            get { return enabled; }
            set { if (value != enabled) { enabled = value; Push(false, false, false, true, false); } }
        }

        public bool Visible
        {
            get { return visible; }
            set { if (value != visible) { visible = value; Push(false, false, false, false, true); } }
        }

        /// <summary>Copies the chosen properties to every bound item.</summary>
        internal void Push(bool pushText, bool pushImage, bool pushToolTip, bool pushEnabled, bool pushVisible)
        {
            foreach (Component target in Targets)
            {
                ToolStripItem item = target as ToolStripItem;
                Control control = target as Control;
                if (item != null)
                {
                    if (pushText && text != null) item.Text = text;
                    if (pushImage && image != null) item.Image = image;
                    if (pushToolTip && toolTipText != null) item.ToolTipText = toolTipText;
                    if (pushEnabled) item.Enabled = enabled;
                    if (pushVisible) item.Visible = visible;
                }
                else if (control != null)
                {
                    if (pushText && text != null) control.Text = text;
                    if (pushImage && image != null && control is ButtonBase) ((ButtonBase)control).Image = image;
                    if (pushEnabled) control.Enabled = enabled;
                    if (pushVisible) control.Visible = visible;
                }
            }
        }

        internal void DoExecute()
        {
            if (enabled && Execute != null) Execute(this, EventArgs.Empty);
        }

        internal void DoUpdate()
        {
            if (Update != null) Update(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Holds actions and binds items to them. Update is raised on each Application.Idle while the
    /// ContainerControl (without one, the form of the bound items) has been created and is not
    /// disposed.
    /// </summary>
    public class ActionList : Component, ISupportInitialize
    {
        private readonly List<Action> actions = new List<Action>();
        private readonly Dictionary<Component, Action> bindings = new Dictionary<Component, Action>();

        public event EventHandler Update;

        public ActionList()
        {
            Application.Idle += OnIdle;
        }

        public List<Action> Actions
        {
            get { return actions; }
        }

        public ContainerControl ContainerControl { get; set; }

        /// <summary>Binds component (a ToolStripItem or a Control) to action; null unbinds it.</summary>
        public void SetAction(Component component, Action action)
        {
            Action old;
            if (bindings.TryGetValue(component, out old))
                old.Targets.Remove(component);
            else if (component is ToolStripItem)
                ((ToolStripItem)component).Click += OnTargetClick;
            else if (component is Control)
                ((Control)component).Click += OnTargetClick;
            bindings.Remove(component);
            if (action == null) return;
            bindings[component] = action;
            action.Targets.Add(component);
            action.Push(true, true, true, true, true);
        }

        void ISupportInitialize.BeginInit()
        {
        }

        /// <summary>The action's look wins over item properties the designer set after SetAction.</summary>
        void ISupportInitialize.EndInit()
        {
            foreach (Action action in new HashSet<Action>(bindings.Values))
                action.Push(true, true, true, true, true);
        }

        private void OnTargetClick(object sender, EventArgs e)
        {
            Action action;
            if (bindings.TryGetValue((Component)sender, out action)) action.DoExecute();
        }

        /// <summary>The form that a bound item sits on (a menu item through its menu), or null.</summary>
        private Form BoundForm()
        {
            foreach (Component target in bindings.Keys)
            {
                ToolStripItem item = target as ToolStripItem;
                while (item != null && item.Owner is ToolStripDropDown)
                    item = ((ToolStripDropDown)item.Owner).OwnerItem;
                Control control = item != null ? item.Owner : target as Control;
                Form form = control != null ? control.FindForm() : null;
                if (form != null)
                    return form;
            }
            return null;
        }

        private void OnIdle(object sender, EventArgs e)
        {
            ContainerControl container = ContainerControl ?? BoundForm();
            if (container != null && container.IsDisposed)
            {
                Application.Idle -= OnIdle;
                return;
            }
            if (container == null || !container.IsHandleCreated) return;
            if (Update != null) Update(this, EventArgs.Empty);
            foreach (Action action in actions.ToArray()) action.DoUpdate();
        }

        protected override void Dispose(bool disposing)
        {
            Application.Idle -= OnIdle;
            base.Dispose(disposing);
        }
    }
}
