/*
 * Decides whether one cell value passes a Telerik FilterOperator against a filter value. Strings
 * and nulls are tested with string methods. Values that IsNumber accepts are converted to double
 * and compared numerically, with the substring-style operators working on their ToString text; any
 * other value fails every operator. Both helpers check nulls first: with both sides present the
 * operator switch decides, otherwise only IsNull, IsNotNull and None can match.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using EnvironmentVariables;

namespace GuiTemplates
{
    /// <summary>
    /// Holds no state; callers use the static ApplyFilter.
    /// </summary>
    public class FilterEngine
    {


        public static bool ApplyFilter(object value, Telerik.WinControls.Data.FilterOperator filter, object filterValue)
        {
            // Strings and nulls take the text path, so a null cell in a numeric column is tested
            // with text rules; a filterValue that is no string is then taken as none.
            if (value is String || value == null)
            {
                return ApplyTextFilter((string)value, filter, filterValue as string);
            }
            else if (value.IsNumber())
            {
                if (filterValue != null)
                {
                    // Any numeric type is compared as a double.
                    return ApplyNumericFilter(Convert.ToDouble(value), filter, Convert.ToDouble(filterValue));
                }
                // Without a filterValue only IsNotNull and None match a number.
                return filter == Telerik.WinControls.Data.FilterOperator.IsNotNull || filter == Telerik.WinControls.Data.FilterOperator.None;
            }

            // Reached for any non-string, non-null value that IsNumber rejects, whatever the
            // operator.
            return false;
        }


        /// <summary>
        /// Example traces: value null with IsNull gives true; value "a" and filterValue null with
        /// IsNotNull gives true; value "a" and filterValue null with Contains gives false.
        /// </summary>
        private static bool ApplyTextFilter(String value, Telerik.WinControls.Data.FilterOperator filter, String filterValue)
        {
            if (value != null && filterValue != null)
            {
                switch (filter)
                {
                    case Telerik.WinControls.Data.FilterOperator.Contains:
                        // Case-sensitive: "Abc" contains "b" and "A" but not "a".
                        return value.Contains(filterValue);
                    case Telerik.WinControls.Data.FilterOperator.EndsWith:
                        return value.EndsWith(filterValue);
                    case Telerik.WinControls.Data.FilterOperator.IsContainedIn:
                        // Matches when the value is inside the filter text, e.g. "ab" against
                        // "abc" is true and "abc" against "b" is false.
                        return filterValue.Contains(value);
                    case Telerik.WinControls.Data.FilterOperator.IsEqualTo:
                        // Ordinal, case-sensitive equality: "abc" does not equal "ABC".
                        return value.Equals(filterValue);
                    case Telerik.WinControls.Data.FilterOperator.IsGreaterThan:
                        // Strings compare as text, so digits are not read as numbers: "10" against
                        // "9" is not greater, because '1' sorts before '9'.
                        return value.CompareTo(filterValue) == 1;
                    case Telerik.WinControls.Data.FilterOperator.IsGreaterThanOrEqualTo:
                        return value.CompareTo(filterValue) >= 0;
                    case Telerik.WinControls.Data.FilterOperator.IsLessThan:
                        return value.CompareTo(filterValue) == -1;
                    case Telerik.WinControls.Data.FilterOperator.IsLessThanOrEqualTo:
                        return value.CompareTo(filterValue) <= 0;
                    case Telerik.WinControls.Data.FilterOperator.IsLike:
                        // The filter text is matched as typed, so characters like "." or "(" have
                        // no special meaning.
                        Regex regex = new Regex(Regex.Escape(filterValue));
                        // With the pattern escaped this is a case-sensitive substring test, the
                        // same as Contains: "a.b" matches "xa.by" but not "axb".
                        return regex.IsMatch(value);
                    case Telerik.WinControls.Data.FilterOperator.IsNotLike:
                        Regex regex2 = new Regex(Regex.Escape(filterValue));
                        return !regex2.IsMatch(value);
                    case Telerik.WinControls.Data.FilterOperator.NotContains:
                        return !value.Contains(filterValue);
                    case Telerik.WinControls.Data.FilterOperator.StartsWith:
                        return value.StartsWith(filterValue);
                    // Any operator not listed above fails while both strings are present.
                    default:
                        return false;
                }
            }
            else if (filter == Telerik.WinControls.Data.FilterOperator.IsNull || filter == Telerik.WinControls.Data.FilterOperator.IsNotNull)
            {
                if (filter == Telerik.WinControls.Data.FilterOperator.IsNull)
                {
                    return value == null;
                }
                else if (filter == Telerik.WinControls.Data.FilterOperator.IsNotNull)
                {
                    return value != null;
                }
            }
            else if (filter == Telerik.WinControls.Data.FilterOperator.None)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Ordering operators use lifted comparisons on double?, and text operators compare the
        /// ToString forms; e.g. value 12.5 with Contains 2 is true because "12.5" contains "2".
        /// </summary>
        private static bool ApplyNumericFilter(double? value, Telerik.WinControls.Data.FilterOperator filter, double? filterValue)
        {
            if (value != null)
            {
                switch (filter)
                {
                    case Telerik.WinControls.Data.FilterOperator.Contains:
                        return value.ToString().Contains(filterValue.ToString());
                    case Telerik.WinControls.Data.FilterOperator.EndsWith:
                        return value.ToString().EndsWith(filterValue.ToString());
                    case Telerik.WinControls.Data.FilterOperator.IsContainedIn:
                        return filterValue.ToString().Contains(value.ToString());
                    case Telerik.WinControls.Data.FilterOperator.IsEqualTo:
                        // Exact double equality after conversion: an int 3 and a string "3" both
                        // become 3.0 and match.
                        return value.Equals(filterValue);
                    case Telerik.WinControls.Data.FilterOperator.IsGreaterThan:
                        return value > filterValue;
                    case Telerik.WinControls.Data.FilterOperator.IsGreaterThanOrEqualTo:
                        return value >= filterValue;
                    case Telerik.WinControls.Data.FilterOperator.IsLessThan:
                        return value < filterValue;
                    case Telerik.WinControls.Data.FilterOperator.IsLessThanOrEqualTo:
                        return value <= filterValue;
                    case Telerik.WinControls.Data.FilterOperator.IsLike:
                        Regex regex = new Regex(Regex.Escape(filterValue.ToString()));
                        return regex.IsMatch(value.ToString());
                    case Telerik.WinControls.Data.FilterOperator.IsNotLike:
                        Regex regex2 = new Regex(Regex.Escape(filterValue.ToString()));
                        return !regex2.IsMatch(value.ToString());
                    case Telerik.WinControls.Data.FilterOperator.NotContains:
                        return !value.ToString().Contains(filterValue.ToString());
                    case Telerik.WinControls.Data.FilterOperator.StartsWith:
                        // E.g. value 125 with StartsWith 12 is true, while value 12.5 with
                        // StartsWith 2 is false.
                        return value.ToString().StartsWith(filterValue.ToString());
                    default:
                        return false;
                }
            }
            else if (filter == Telerik.WinControls.Data.FilterOperator.IsNull || filter == Telerik.WinControls.Data.FilterOperator.IsNotNull)
            {
                if (filter == Telerik.WinControls.Data.FilterOperator.IsNull)
                {
                    return value == null;
                }
                else if (filter == Telerik.WinControls.Data.FilterOperator.IsNotNull)
                {
                    return value != null;
                }
            }
            else if (filter == Telerik.WinControls.Data.FilterOperator.None)
            {
                return true;
            }

            return false;
        }
    }
}
