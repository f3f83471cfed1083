#pragma warning disable 1591
namespace VelvoRo.Executeables.VelvoRoMainWindow_.Properties
{
    using System;

    /// <summary>
    ///   Indicates that the value of the marked element could be <c>null</c> sometimes, so the check for <c>null</c> is
    ///   necessary before its usage
    ///   <example>
    ///     <code>
    /// [CanBeNull] public object Test() { return null; }
    /// public void UseTest() {
    ///   var p = Test();
    ///   var s = p.ToString(); // Warning: Possible 'System.NullReferenceException'
    /// }
    /// </code>
    ///   </example>
    /// </summary>
    [AttributeUsage(
        AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event |
        AttributeTargets.Parameter | AttributeTargets.Delegate)]
    public sealed class CanBeNullAttribute : Attribute
    {
    }

    /// <summary>
    ///   Indicates that the value of the marked element could never be <c>null</c>
    ///   <example>
    ///     <code>
    /// [NotNull] public object Foo() {
    ///   return null; // Warning: Possible 'null' assignment
    /// }
    /// </code>
    ///   </example>
    /// </summary>
    [AttributeUsage(
        AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event |
        AttributeTargets.Parameter | AttributeTargets.Delegate)]
    public sealed class NotNullAttribute : Attribute
    {
    }

    /// <summary>
    /// The format parameter is named by a string, so renaming that parameter does not update this
    /// attribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property |
                    AttributeTargets.Delegate)]
    public sealed class StringFormatMethodAttribute : Attribute
    {
        /// <summary>
        ///   Initializes new instance of StringFormatMethodAttribute
        /// </summary>
        /// <param name="formatParameterName">Specifies which parameter of an annotated method should be treated as format-string</param>
        public StringFormatMethodAttribute(string formatParameterName)
        {
            // Stored as given; nothing checks that a parameter with this name exists.
            FormatParameterName = formatParameterName;
        }

        /// <summary>
        ///   Gets format parameter name
        /// </summary>
        public string FormatParameterName { get; private set; }
    }

    /// <summary>
    /// Allowed on properties, fields and parameters only; putting it on a method does not compile.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter)]
    public sealed class ValueProviderAttribute : Attribute
    {
        /// <summary>
        ///   Initializes new instance of ValueProviderAttribute
        /// </summary>
        public ValueProviderAttribute(string name)
        {
            // The private setter keeps Name fixed after construction.
            Name = name;
        }

        /// <summary>
        ///   Gets value provider name
        /// </summary>
        [NotNull]
        public string Name { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class InvokerParameterNameAttribute : Attribute
    {
    }

    /// <summary>
    /// Allowed on every kind of target.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class LocalizationRequiredAttribute : Attribute
    {
        /// <summary>
        /// Chains to the bool constructor with true, so a bare [LocalizationRequired] means
        /// required.
        /// </summary>
        public LocalizationRequiredAttribute()
            : this(true)
        {
        }

        public LocalizationRequiredAttribute(bool required)
        {
            Required = required;
        }

        /// <summary>
        /// Read-only outside the attribute; only the constructors set it.
        /// </summary>
        public bool Required { get; private set; }
    }

    /// <summary>
    ///   Indicates that the value of the marked type (or its derivatives) cannot be compared using '==' or '!=' operators and <c>Equals()</c> should be used instead.
    ///   However, using '==' or '!=' for comparison with <c>null</c> is always permitted.
    ///   <example>
    ///     <code>
    /// [CannotApplyEqualityOperator]
    /// class NoEquality { }
    /// class UsesNoEquality {
    ///   void Test() {
    ///     var ca1 = new NoEquality();
    ///     var ca2 = new NoEquality();
    ///     if (ca1 != null) { // OK
    ///       bool condition = ca1 == ca2;   // Warning
    ///     }
    ///   }
    /// }
    /// </code>
    ///   </example>
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface)]
    public sealed class CannotApplyEqualityOperatorAttribute : Attribute
    {
    }

    /// <summary>
    ///   When applied to a target attribute, specifies a requirement for any type marked
    ///   with the target attribute to implement either the specified interface or a subclass
    ///   of the specified class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    [BaseTypeRequired(typeof(Attribute))]
    public sealed class BaseTypeRequiredAttribute : Attribute
    {
        /// <summary>
        ///   Initializes a new instance of the <see cref="BaseTypeRequiredAttribute">BaseTypeRequiredAttribute</see> class
        ///   with the specified type.
        /// </summary>
        /// <param name="baseType">The type of the items that the target attribute can be used on.</param>
        public BaseTypeRequiredAttribute([NotNull] Type baseType)
        {
            // Stored as given; the [NotNull] on the parameter is only an annotation.
            BaseType = baseType;
        }

        /// <summary>
        ///   Gets the type of the items that the target attribute can be used on.
        /// </summary>
        /// <value>
        ///   A <see cref="Type">Type</see> that is or derives from the type used in the target
        ///   attribute's constructor.
        /// </value>
        [NotNull]
        public Type BaseType { get; private set; }
    }

    /// <summary>
    /// Parameters only.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class InstantHandleAttribute : Attribute
    {
    }

    /// <summary>
    ///   Indicates that a function does not have any observable side-effects.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class PureAttribute : Attribute
    {
        /// <summary>
        /// Behaves like the implicit default constructor.
        /// </summary>
        public PureAttribute()
        {
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class SourceTemplateAttribute : Attribute
    {
    }

    /// <summary>
    /// AllowMultiple lets one method or parameter carry several of these.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter, AllowMultiple = true)]
    public sealed class MacroAttribute : Attribute
    {
        /// <summary>
        /// Expression, Editable and Target are plain settable properties, given as named arguments
        /// where the attribute is applied.
        /// </summary>
        public string Expression { get; set; }
        public int Editable { get; set; }
        public string Target { get; set; }
    }

    /// <summary>
    ///   ASP.NET MVC attribute. Format string which could be taked by MVC or its extentions.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class AspMvcAreaMasterLocationFormatAttribute : Attribute
    {
        /// <summary>
        /// Assembly-level with AllowMultiple, so several formats can be listed; the string is
        /// stored unchecked.
        /// </summary>
        public AspMvcAreaMasterLocationFormatAttribute(string format)
        {
            Format = format;
        }

        public string Format { get; private set; }
    }

    /// <summary>
    ///   ASP.NET MVC attibute. Format string which could be taked by MVC or its extentions.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class AspMvcAreaPartialViewLocationFormatAttribute : Attribute
    {
        /// <summary>
        /// Same storage rules as the area master format above.
        /// </summary>
        public AspMvcAreaPartialViewLocationFormatAttribute(string format)
        {
            Format = format;
        }

        public string Format { get; private set; }
    }

    /// <summary>
    ///   ASP.NET MVC attibute. Format string which could be taked by MVC or its extentions.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class AspMvcAreaViewLocationFormatAttribute : Attribute
    {
        /// <summary>
        /// Same storage rules as the area master format above.
        /// </summary>
        public AspMvcAreaViewLocationFormatAttribute(string format)
        {
            Format = format;
        }

        public string Format { get; private set; }
    }
}
