using System;
using System.Linq;
using System.Reflection;

namespace EnvironmentVariables
{
    /// <summary>Used for providing annotations for enumerations:
    /// 
    /// Example:
    /// 
    /// enum foo
    /// {
    /// 
    ///     [EnumPropertyDisplayName("value 1", "description value 1")]
    ///     
    ///     value1,
    ///     
    ///     [EnumPropertyDisplayName("value 2", "description value 2")]
    ///     
    ///     value2
    /// }
    ///         
    ///================
    ///
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class EnumPropertyDisplayName : Attribute
    {
        private string desplayName = "";
        private string annotation = "";

        /// <summary>Constructor.</summary>
        ///
        /// <param name="displayName">Name of the display.</param>
        /// <param name="annotation"> (Optional) the annotation.</param>
        public EnumPropertyDisplayName(string displayName, string annotation = "")
        {
            desplayName = displayName;
            this.annotation = annotation;
        }

        /// <summary>Gets the display name.</summary>
        ///
        /// <value>The display name.</value>
        public string DisplayName { get { return desplayName; } }

        /// <summary>Gets the annotation.</summary>
        ///
        /// <value>The annotation.</value>
        public string Annotation { get { return annotation; } }

        /// <summary>Gets display name, or if not found the enum element name.
        /// <link>
        /// https://stackoverflow.com/questions/5256787/how-can-i-get-an-enum-from-a-description-attribute-of-an-enum-value
        /// </link>
        /// <link>
        /// https://www.codingforums.com/csharp-programming/134033-how-get-value-description-attribute-passed-enum-name.html
        /// </link>
        /// </summary>
        ///
        /// <param name="enumType">Type of the enumeration.</param>
        ///
        /// <returns>The display name.</returns>
        public static string GetDisplayName(Enum enumType)
        {
            // Looks up the field whose name matches the value's ToString, so a value with no named
            // member (such as a combined flag value or a cast number) gives no field and this line
            // throws.
            EnumPropertyDisplayName attribute = enumType.GetType().GetField(enumType.ToString()).GetCustomAttributes(
                    typeof(EnumPropertyDisplayName), false).FirstOrDefault() as EnumPropertyDisplayName;
            // With no attribute the member name is returned, so an unannotated value still gets a
            // readable name.
            return attribute == null ? Enum.GetName(enumType.GetType(), enumType) : attribute.DisplayName;
        }

        /// <summary>Gets the annotation; if not set use value name.</summary>
        ///
        /// <param name="enumType">Type of the enumeration.</param>
        ///
        /// <returns>The annotation.</returns>
        public static string GetAnnotation(Enum enumType)
        {
            // Same field lookup as GetDisplayName, with the same limits on values that have no
            // named member.
            EnumPropertyDisplayName attribute = enumType.GetType().GetField(enumType.ToString()).GetCustomAttributes(
                    typeof(EnumPropertyDisplayName), false).FirstOrDefault() as EnumPropertyDisplayName;
            // With no attribute this falls back to the member name, not an empty annotation; an
            // attribute built without an annotation returns "".
            return attribute == null ? Enum.GetName(enumType.GetType(), enumType) : attribute.Annotation;
        }

        /// <summary>   Gets value from the display name or enum element name.</summary>
        ///
        /// <exception cref="InvalidOperationException">Thrown when an Invalid Operation error condition
        ///                                             occurs.</exception>
        /// <exception cref="ArgumentException">        Thrown when one or more arguments have
        ///                                             unsupported or illegal values.</exception>
        ///
        /// <typeparam name="T">    Generic type parameter.</typeparam>
        /// <param name="description">Here is the actual string of the description. This might have the @ prefix removed or it might not have the @ prefix.</param>
        ///
        /// <returns>   The value from description.</returns>
        public static T GetValueFromDescription<T>(string description)
        {
            // get the values of the type
            var type = typeof(T);

            // check if the generic type is an enum
            if (!type.IsEnum)
            {
                // throw invalid operation error
                throw new InvalidOperationException();
            }

            // iterate over every field in the enum
            foreach (var field in type.GetFields())
            {
                // get the attribute of the current field
                if (Attribute.GetCustomAttribute(field, typeof(EnumPropertyDisplayName)) is EnumPropertyDisplayName attribute)
                {
                    // A field that has the attribute matches only on its display name, so its
                    // plain member name will not find it.
                    if (attribute.DisplayName == description)
                    {
                        // return the value from the field description
                        return (T)field.GetValue(null);
                    }
                }
                else
                {
                    // Fields without the attribute match on their member name, and the comparison
                    // is ordinal and case-sensitive.
                    if (field.Name == description)
                    {
                        return (T)field.GetValue(null);
                    }
                }
            }

            // Reached when neither a display name nor a member name matched.
            throw new ArgumentException("Not found.", nameof(description));
        }
    }
}
