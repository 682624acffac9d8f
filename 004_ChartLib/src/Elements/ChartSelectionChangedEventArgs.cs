using System;
using System.Collections.Generic;

namespace ChartLib.Elements
{
    public delegate void ChartSelectionChangedEventHandler(object sender, ChartSelectionChangedEventArgs e);

    /// <summary>
    /// This class holds the required information to pass when the selection within plots need to be passed on ie. within bar plots.
    /// </summary>
    public class ChartSelectionChangedEventArgs
    {
        private bool hasBeenAltered;
        private bool selectionIsStillDragged;
        private List<string> selectedLabels;
        private double selectionX, selectionX2, selectionY, selectionY2;

        /// <summary>
        /// This Property indicates whether the selection has been altered or not.
        /// </summary>
        public bool HasBeenAltered { get { return hasBeenAltered; } }

        /// <summary>
        /// This Property indicates whether the selection has been slither barely altered during a dragging action or not.
        /// </summary>
        public bool SelectionIsStillDragged { get { return selectionIsStillDragged; } }

        /// <summary>
        /// This Property holds the currently selected bar names if a bar or box plot is used.
        /// </summary>
        public List<string> SelectedLabels { get { return selectedLabels; } }

        /// <summary>
        /// This Property holds the highest x axis of the current selection bar.
        /// Attention: This property does NOT hold axis values!!!!!
        /// </summary>
        public double SelectionX { get { return selectionX; } }

        /// <summary>
        /// This Property holds the lowest x axis of the current selection bar.
        /// Attention: This property does NOT hold axis values!!!!!
        /// </summary>
        public double SelectionX2 { get { return selectionX2; } }

        /// <summary>
        /// This Property returns the top y axis of the current selection bar.
        /// Attention: This property does NOT hold axis values!!!!!
        /// </summary>
        public double SelectionY { get { return selectionY; } }

        /// <summary>
        /// This Property returns the bottom y axis of the current selection bar.
        /// Attention: This property does NOT hold axis values!!!!!
        /// </summary>
        public double SelectionY2 { get { return selectionY2; } }

        /// <summary>
        /// This method returns whether the given automatic is selected.
        /// </summary>
        /// <param name="candidate">string: Name of the automatic to be checked against the current selection</param>
        /// <returns>bool: true if selected, false if not</returns>
        public bool IsSelected(string candidate)
        {
            // A null label list counts as nothing selected.
            if (selectedLabels != null)
                return selectedLabels.Contains(candidate);

            return false;
        }

        /// <summary>
        /// This Constructor creates a new <see cref="ChartSelectionChangedEventArgs"/> element.
        /// </summary>
        /// <param name="selectedAutomatics">List(double): List of automatics that are currently selected</param>
        /// <param name="selectionX">double: x position of the selection area</param>
        /// <param name="selectionX2">double: second x position of the selection area</param>
        /// <param name="selectionY">double: y position of the selection area</param>
        /// <param name="selectionY2">double: second y position of the selection area</param>
        /// <param name="hasBeenAltered">bool: True if the selection was altered, false if not</param>
        /// <param name="selectionIsStillDragged">bool: True if the selection is still dragged</param>
        public ChartSelectionChangedEventArgs(List<string> selectedAutomatics, double selectionX, double selectionX2, double selectionY, double selectionY2, bool hasBeenAltered, bool selectionIsStillDragged)
        {
            this.hasBeenAltered = hasBeenAltered;
            // Keeps the caller's list without copying, so later changes show through.
            this.selectedLabels = selectedAutomatics;
            this.selectionX = selectionX;
            this.selectionX2 = selectionX2;
            this.selectionY = selectionY;
            this.selectionY2 = selectionY2;
            this.selectionIsStillDragged = selectionIsStillDragged;
        }
    }
}
