// Stand-in for FlaUI (FlaUI.Core and FlaUI.UIA3), which is not served. FlaUI reads other programs'
// windows through Windows' UI Automation; Mono has none of it, so this stand-in has only the members
// the program calls and finds what there is to find here: nothing. It makes up no elements.
using System;

namespace FlaUI.Core.Definitions
{
    public enum TreeScope { Children = 2 }

    public enum ControlType { Group = 16 }
}

namespace FlaUI.Core.Exceptions
{
    /// <summary>
    /// Raised by UI Automation when an element has gone away; nothing here raises it.
    /// </summary>
    public class ElementNotAvailableException : Exception { }
}

namespace FlaUI.Core.Conditions
{
    public abstract class ConditionBase { }

    public class TrueCondition : ConditionBase
    {
        public static readonly TrueCondition Default = new TrueCondition();
    }

    public class PropertyCondition : ConditionBase { }

    public class ConditionFactory
    {
        public ConditionFactory(FlaUI.UIA3.UIA3PropertyLibrary propertyLibrary) { }

        public PropertyCondition ByAutomationId(string automationId) => new PropertyCondition();
        public PropertyCondition ByClassName(string className) => new PropertyCondition();
    }
}

namespace FlaUI.Core.AutomationElements
{
    using FlaUI.Core.Conditions;
    using FlaUI.Core.Definitions;

    /// <summary>
    /// An element of another program's window. None can be reached here, so no instance is made.
    /// </summary>
    public class AutomationElement
    {
        private AutomationElement() { }

        public string Name { get; }
        public string ClassName { get; }
        public string AutomationId { get; }
        public ControlType ControlType { get; }

        public AutomationElement FindFirstDescendant(ConditionBase condition) => null;
        public AutomationElement[] FindAllDescendants() => new AutomationElement[0];
        public AutomationElement[] FindAllDescendants(ConditionBase condition) => new AutomationElement[0];
        public AutomationElement[] FindAllChildren() => new AutomationElement[0];
        public AutomationElement[] FindAll(TreeScope treeScope, ConditionBase condition) => new AutomationElement[0];
    }
}

namespace FlaUI.Core.WindowsAPI
{
    // The program names this namespace and calls nothing in it; a type must hold it open.
    internal static class NamespaceHolder { }
}

namespace FlaUI.UIA3
{
    using FlaUI.Core.AutomationElements;

    public class UIA3PropertyLibrary { }

    public class UIA3Automation : IDisposable
    {
        /// <summary>
        /// No window can be read through UI Automation here, so no element stands for the handle.
        /// </summary>
        public AutomationElement FromHandle(IntPtr hwnd) => null;

        // No UI Automation connection is held here, so there is nothing to release.
        public void Dispose() { }
    }
}
