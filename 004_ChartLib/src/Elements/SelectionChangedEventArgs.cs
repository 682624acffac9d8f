using System.Collections.Generic;

namespace ChartLib.Elements
{
    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

    /// <summary>
    /// This class holds the required information to pass when the selection within plots changes.
    /// </summary>
    public class SelectionChangedEventArgs
    {
        private bool hasBeenAltered;
        private List<string> originalIndexSet;
        private double selectionX, selectionX2, selectionY, selectionY2;

        public bool HasBeenAltered { get { return hasBeenAltered; } }

        /// <summary>
        /// This Property holds the currently selected bar names if a bar or box plot is used.
        /// </summary>
        public List<string> OriginalIndexSet { get { return originalIndexSet; } }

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
        /// This Constructor creates a new <see cref="SelectionChangedEventArgs"/> element.
        /// </summary>
        /// <param name="originalIndexSet">List(double): List of automatics that are currently selected</param>
        /// <param name="selectionX">double: x position of the selection area</param>
        /// <param name="selectionX2">double: second x position of the selection area</param>
        /// <param name="selectionY">double: y position of the selection area</param>
        /// <param name="selectionY2">double: second y position of the selection area</param>
        /// <param name="selectionHasBeenAltered">bool: True if the selection was altered, false if not</param>
        public SelectionChangedEventArgs(List<string> originalIndexSet, double selectionX, double selectionX2, double selectionY, double selectionY2, bool selectionHasBeenAltered)
        {
            this.hasBeenAltered = selectionHasBeenAltered;
            // The list is stored as given, not copied.
            this.originalIndexSet = originalIndexSet;
            this.selectionX = selectionX;
            this.selectionX2 = selectionX2;
            this.selectionY = selectionY;
            this.selectionY2 = selectionY2;
        }
    }
}
