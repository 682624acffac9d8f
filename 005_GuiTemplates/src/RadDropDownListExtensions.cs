/*
 * Extension methods attach handlers to drop-down lists and their elements, drop-down buttons,
 * context menus and grid views, so that each popup stays at the location requested when it opens.
 * The opening handler stores the requested custom location in one static field. The opened handler
 * moves the popup there and subscribes a LocationChanged handler that moves it back whenever it
 * shifts, and the closed handler unsubscribes it. The field is shared by every control and holds
 * whatever the most recent opening requested, so each opened handler relies on its own opening
 * having run just before. For grid views the fix is applied to each drop-down list cell editor.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Telerik.WinControls.UI;

namespace GuiTemplates
{
    /// <summary>
    /// Used to fix connection to location of popup menues, when StartPosition is not CenterScreen.
    /// Use: for each dropDownList or other controll, which uses a (context) popup menu(!) call FixMultipleMonitorsIssue()
    /// on them.
    /// Achtung: .NET will always open popup menues on primary screen --> this fix will not
    /// help you, if you try to open popups on a screen != 0. --> Move MDI window to correct screen/location on
    /// application start!
    /// Version: 2010_04_09
    /// </summary>
    public static partial class RadDropDownListExtensions
    {
        private static Point    savedLocation;
        
        // RadDropDownListElement messes with popuplocation if x,y stay same - so we force an event
        public static void FixMultipleMonitorsIssue(this RadDropDownListElement dde)
        {
            // Call this once per element; each call subscribes another set of handlers.
            dde.PopupOpening += new CancelEventHandler(DropDownList_PopupOpening);
            dde.PopupOpened +=  new EventHandler(DropDownList_PopupOpened);
            dde.PopupClosed += new RadPopupClosedEventHandler(DropDownList_PopupClosed);
        }
        
        // Same for RadDropDownButton
        public static void FixMultipleMonitorsissue(this RadDropDownButton butt)
        {
            // Opening and opened are hooked on the button element, but closed is hooked on the
            // button itself, so the two handlers below cast their sender to match.
            butt.DropDownButtonElement.DropDownOpening +=new CancelEventHandler(DropDownList_PopupOpening);
            butt.DropDownButtonElement.DropDownOpened += new EventHandler(butt_DropDownOpened);
            butt.DropDownClosed += new EventHandler(butt_DropDownClosed);
        }

        private static void butt_DropDownOpened(object sender, EventArgs e)
        {
            RadDropDownButtonElement butt = sender as RadDropDownButtonElement;
            if (butt != null)
            {
                // The menu is placed at the location saved on opening and pinned there until the
                // button's closed event removes the handler.
                butt.DropDownMenu.Location = savedLocation;
                butt.DropDownMenu.LocationChanged += PopupForm_LocationChanged;
            }
        }

        private static void butt_DropDownClosed(object sender, EventArgs e)
        {
            RadDropDownButton butt = sender as RadDropDownButton;
            if (butt != null) butt.DropDownButtonElement.DropDownMenu.LocationChanged -= PopupForm_LocationChanged;
        }

        public static void FixMultipleMonitorsIssue(this RadGridView gridView)
        {
            gridView.CellEditorInitialized += gridView_CellEditorInitialized;
        }

        public static void FixMultipleMonitorsIssue(this RadContextMenu cmenu)
        {
            cmenu.DropDownClosed += cmenu_DropDownClosed;
            cmenu.DropDownOpened += cmenu_DropDownOpened;
            cmenu.DropDownOpening += cmenu_DropDownOpening;
        }

        private static void cmenu_DropDownOpening(object sender, CancelEventArgs e)
        {
            RadPopupOpeningEventArgs    popupArgs = e as RadPopupOpeningEventArgs;
            // Only RadPopupOpeningEventArgs carry a custom location; with other args savedLocation
            // keeps the value from an earlier popup.
            if (popupArgs != null) savedLocation = popupArgs.CustomLocation;
        }

        private static void cmenu_DropDownOpened(object sender, EventArgs e)
        {
            RadContextMenu  cm = sender as RadContextMenu;
            if (cm != null)
            {
                // Same placement and pinning as for drop-down lists, applied to the menu's
                // DropDown.
                cm.DropDown.Location = savedLocation;
                cm.DropDown.LocationChanged += DropDown_LocationChanged;
            }
        }

        private static void cmenu_DropDownClosed(object sender, EventArgs e)
        {
            RadContextMenu  cm = sender as RadContextMenu;
            if (cm != null)
            {
                cm.DropDown.LocationChanged -= DropDown_LocationChanged;
            }
        }

        private static void DropDown_LocationChanged(object sender, EventArgs e)
        {
            Control  cmenu = sender as Control;
            // Assigning the saved location undoes any move. Once the dropdown already sits there
            // the assignment changes nothing, so the handler does not keep re-triggering itself.
            cmenu.Location = savedLocation;
        }

        public static void FixMultipleMonitorsIssue(this RadDropDownList ddList)
        {
            ddList.PopupOpening +=  new CancelEventHandler(DropDownList_PopupOpening);
            ddList.PopupOpened  +=  new EventHandler(DropDownList_PopupOpened);
            ddList.PopupClosed  +=  new RadPopupClosedEventHandler(DropDownList_PopupClosed);
        }


        

        private static void DropDownList_PopupClosed(object sender, RadPopupClosedEventArgs args)
        {
            RadDropDownListElement list = sender as RadDropDownListElement;
            if (list != null) list.PopupForm.LocationChanged -= PopupForm_LocationChanged;
        }

        private static void DropDownList_PopupOpened(object sender, EventArgs e)
        {
            // With a sender that is not a RadDropDownListElement, the opened and closed handlers
            // do nothing.
            RadDropDownListElement list = sender as RadDropDownListElement;
            if (list != null)
            {
                list.PopupForm.Location = savedLocation;
                list.PopupForm.LocationChanged += PopupForm_LocationChanged;
            }
        }

        private static void PopupForm_LocationChanged(object sender, EventArgs e)
        {
            Control f = sender as Control;
            // Same pin as DropDown_LocationChanged, used by drop-down lists and drop-down buttons.
            f.Location = savedLocation;
        }

        /// <summary>
        /// A drop-down list opened as a grid cell editor gets the same popup fix.
        /// </summary>
        private static void gridView_CellEditorInitialized(object sender, EventArgs e)
        {
            RadDropDownList list = ((RadGridView)sender).EditingControl as RadDropDownList;
            // Editors other than RadDropDownList are left as they are.
            if (list != null) list.FixMultipleMonitorsIssue();
        }

        private static void DropDownList_PopupOpening(object sender, CancelEventArgs e)
        {
            // save location
            RadPopupOpeningEventArgs    args    = e as RadPopupOpeningEventArgs;
            if (args != null) savedLocation = args.CustomLocation;
        }
    }
}
