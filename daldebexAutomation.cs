/*
 * Uses UI Automation to decide whether a notification document shows a call waiting to be
 * answered. It finds the first Document element on the desktop whose name equals a localized title
 * or a fixed notification name. It then walks all of that element's descendants and logs each one.
 * A short button whose name maps to the close state marks a pending call. Any button whose name
 * starts with the localized join prefix makes the method return false at once.
 */
using System;
using System.Windows.Automation;
using System.Windows.Automation.Text;
using Zentadex.OLD;


namespace Zentadex
{
    class daldebexAutomation
    {
        internal static bool Find_Daldebex_Buttons(IntPtr handle)
        {
            bool pendingCall = false;

            AutomationElement RootElement = AutomationElement.RootElement;

            Condition windowCondition = new AndCondition(
                new OrCondition(new PropertyCondition(AutomationElement.NameProperty, TeamsLocalizer.GetLocalizedkuandoPresenceString(TeamsPresenceStates.title)), new PropertyCondition(AutomationElement.NameProperty, "Microsoft Teams Notification")),
                new PropertyCondition(AutomationElement.ControlTypeProperty, ControlType.Document));
            // FindFirst returns only the first match, so a second qualifying window is never
            // inspected.
            AutomationElement Window = RootElement.FindFirst(TreeScope.Subtree, windowCondition);
            if (Window != null)
            {
                AutomationElementCollection resultCollection = Window.FindAll(TreeScope.Descendants, Condition.TrueCondition);
                foreach (object element in resultCollection)
                {
                    if (element.GetType() == typeof(AutomationElement))
                    {
                        AutomationElement theElement = (AutomationElement)element;
                        String controlType = theElement.Current.ControlType.ProgrammaticName;
                        Logger.WriteLine("Element Name: [" + theElement.Current.Name + "] Control Type: [" + controlType + "]");

                        if (theElement.Current.ControlType == ControlType.Button)
                        {
                            // Only names shorter than 10 characters are looked up as a presence
                            // state. For example, a 6-character name is checked, while a
                            // 12-character label is skipped.
                            if (theElement.Current.Name.Length < 10)
                            {                             
                                if (TeamsLocalizer.FindPresenceState(theElement.Current.Name) == TeamsPresenceStates.close)
                                {
                                    pendingCall = true;
                                }
                            }
                            // This prefix test runs for every button whatever its length. It
                            // overrides a close button seen earlier, because it returns false
                            // immediately.
                            if (TeamsLocalizer.IsPresenceStatePrefix(theElement.Current.Name, TeamsPresenceStates.joinmeetup))
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            else
            {
                Logger.WriteLine("No Document found!!");
            }

            // This stays false when no Document is found or no short close button appeared.
            return pendingCall;
        }
    }
}
