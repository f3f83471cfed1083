using System;
// ReSharper disable InconsistentNaming

// ReSharper disable once CheckNamespace
namespace VelvoRo.Executeables.VelvoRoMainWindow_.Properties {
    /// <summary>
    ///     ASP.NET MVC attribute. If applied to a method, the MVC view engine can find view, partial view or layout by
    ///     its name. Argument in range 1-3 points to view or master name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter)]
    public sealed class AspMvcViewAttribute : Attribute {
        public AspMvcViewAttribute() {}
    }

    /// <summary>
    ///     ASP.NET MVC attribute. If applied to a parameter, indicates that the parameter is an MVC view component. Use this
    ///     attribute for custom wrappers similar to
    ///     <c>System.Web.Mvc.Html.ChildActionExtensions.RenderAction(HtmlHelper, String)</c>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class AspMvcViewComponentAttribute : Attribute {
        public AspMvcViewComponentAttribute() {}
    }

    /// <summary>
    ///     ASP.NET MVC attribute. If applied to a method or parameter, the MVC view component view engine can find the view
    ///     component's view.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter)]
    public sealed class AspMvcViewComponentViewAttribute : Attribute {
        public AspMvcViewComponentViewAttribute() {}
    }

    /// <summary>
    ///     ASP.NET MVC attribute. When applied to a parameter of an attribute,
    ///     indicates that this parameter is an MVC action name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter)]
    public sealed class AspMvcActionSelectorAttribute : Attribute {
        public AspMvcActionSelectorAttribute() {}
    }

    /// <summary>
    /// Marks a member whose value holds HTML element attributes. Name stays null when the
    /// parameterless constructor is used, so readers of Name must allow for that.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter)]
    public sealed class HtmlElementAttributesAttribute : Attribute {
        public HtmlElementAttributesAttribute() {}

        /// <summary>
        /// Use this form to name the element whose attributes the marked member holds.
        /// </summary>
        public HtmlElementAttributesAttribute(string name) {
            Name = name;
        }

        public string Name { get; private set; }
    }

    /// <summary>
    /// Marks a member that holds the value of an HTML attribute. Unlike the attribute above, there
    /// is no parameterless form, so a name is always given.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter)]
    public sealed class HtmlAttributeValueAttribute : Attribute {
        /// <summary>
        /// NotNull here is an annotation only; a null passed in is stored as is, since nothing
        /// checks it.
        /// </summary>
        public HtmlAttributeValueAttribute([NotNull] string name) {
            Name = name;
        }

        [NotNull]
        public string Name { get; private set; }
    }

    /// <summary>
    ///     Razor attribute. Indicates that a parameter or a method is a Razor section.
    ///     Use this attribute for custom wrappers similar to
    ///     <c>System.Web.WebPages.WebPageBase.RenderSection(String)</c>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter)]
    public sealed class RazorSectionAttribute : Attribute {
        public RazorSectionAttribute() {}
    }

    /// <summary>
    ///     Indicates how method, constructor invocation, or property access
    ///     over collection type affects the contents of the collection.
    ///     Use <see cref="CollectionAccessType" /> to specify the access type.
    ///     Note that by design this attribute applies to collection types only,
    ///     not to collection items.
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property)]
    public sealed class CollectionAccessAttribute : Attribute {
        /// <summary>
        /// The access type is fixed when the attribute is applied; the private setter keeps it
        /// read-only afterwards.
        /// </summary>
        public CollectionAccessAttribute(CollectionAccessType collectionAccessType) {
            CollectionAccessType = collectionAccessType;
        }

        public CollectionAccessType CollectionAccessType { get; private set; }
    }

    /// <summary>
    ///     Indicates that the marked method is an assertion method, i.e. it stops control flow
    ///     when one of its conditions is met.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class AssertionMethodAttribute : Attribute {
        public AssertionMethodAttribute() {}
    }

    /// <summary>
    ///     Indicates the condition parameter of the assertion method. The method itself should be
    ///     marked by <see cref="AssertionMethodAttribute" /> attribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class AssertionConditionAttribute : Attribute {
        /// <summary>
        /// The condition type is set once at construction and cannot change after the attribute is
        /// applied.
        /// </summary>
        public AssertionConditionAttribute(AssertionConditionType conditionType) {
            ConditionType = conditionType;
        }

        public AssertionConditionType ConditionType { get; private set; }
    }

    /// <summary>
    ///     Indicates that the marked method unconditionally terminates control flow execution.
    ///     For example, it could unconditionally throw exception
    /// </summary>
    [Obsolete("Use [ContractAnnotation('=> halt')] instead")]
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class TerminatesProgramAttribute : Attribute {
        /// <summary>
        /// Any use of this attribute raises an obsolete warning at compile time, and the message
        /// names the replacement annotation.
        /// </summary>
        public TerminatesProgramAttribute() {}
    }

    /// <summary>
    ///     Indicates that the method passes its enumerable through with deferred enumeration,
    ///     like a LINQ operator.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class LinqTunnelAttribute : Attribute {
        public LinqTunnelAttribute() {}
    }

    /// <summary>
    ///     Indicates that an enumerable is not enumerated within method
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class NoEnumerationAttribute : Attribute {
        public NoEnumerationAttribute() {}
    }

    /// <summary>
    ///     Indicates that the marked parameter is a regular expression pattern.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class RegexPatternAttribute : Attribute {
        public RegexPatternAttribute() {}
    }

    /// <summary>
    ///     XAML attribute. Indicates the type that has <c>ItemsSource</c> property and should be treated
    ///     as <c>ItemsControl</c>-derived type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class XamlItemsControlAttribute : Attribute {
        public XamlItemsControlAttribute() {}
    }

    /// <summary>
    ///     XAML attribute. Indicates the property of some <c>BindingBase</c>-derived type, that
    ///     is used to bind some item of <c>ItemsControl</c>-derived type. This annotation will
    ///     enable the DataContext type resolve for XAML bindings for such properties.
    /// </summary>
    /// <remarks>
    ///     Property should have the tree ancestor of the <c>ItemsControl</c> type or
    ///     marked with the <see cref="XamlItemsControlAttribute" /> attribute.
    /// </remarks>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class XamlItemBindingOfItemsControlAttribute : Attribute {
        public XamlItemBindingOfItemsControlAttribute() {}
    }

    /// <summary>
    ///     ASP.NET attribute. Assigns a child control type to a tag name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class AspChildControlTypeAttribute : Attribute {
        /// <summary>
        /// AllowMultiple lets one class map several tag names, one attribute instance per tag and
        /// control type pair.
        /// </summary>
        public AspChildControlTypeAttribute(string tagName, Type controlType) {
            TagName = tagName;
            ControlType = controlType;
        }

        public string TagName { get; private set; }

        public Type ControlType { get; private set; }
    }

    /// <summary>
    ///     ASP.NET attribute. Indicates that the marked member names a data field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public sealed class AspDataFieldAttribute : Attribute {
        public AspDataFieldAttribute() {}
    }

    /// <summary>
    ///     ASP.NET attribute. Indicates that the marked member names data fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public sealed class AspDataFieldsAttribute : Attribute {
        public AspDataFieldsAttribute() {}
    }

    /// <summary>
    ///     ASP.NET attribute. Indicates that the marked property names a method.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class AspMethodPropertyAttribute : Attribute {
        public AspMethodPropertyAttribute() {}
    }

    /// <summary>
    ///     ASP.NET attribute. Indicates that the marked property holds a type name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class AspTypePropertyAttribute : Attribute {
        /// <summary>
        /// The flag has no default and must be passed explicitly, because there is no parameterless
        /// constructor.
        /// </summary>
        public AspTypePropertyAttribute(bool createConstructorReferences) {
            CreateConstructorReferences = createConstructorReferences;
        }

        public bool CreateConstructorReferences { get; private set; }
    }

    /// <summary>
    ///     ASP.NET attribute. Names an attribute that the marked control requires.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class AspRequiredAttributeAttribute : Attribute {
        /// <summary>
        /// The NotNull mark sits on the parameter only; the Attribute property itself carries no
        /// such annotation.
        /// </summary>
        public AspRequiredAttributeAttribute([NotNull] string attribute) {
            Attribute = attribute;
        }

        public string Attribute { get; private set; }
    }

    /// <summary>
    ///     Razor attribute. Names a namespace that is imported into Razor views.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class RazorImportNamespaceAttribute : Attribute {
        /// <summary>
        /// Applied at assembly level, once for each namespace, because AllowMultiple is true.
        /// </summary>
        public RazorImportNamespaceAttribute(string name) {
            Name = name;
        }

        public string Name { get; private set; }
    }

    /// <summary>
    ///     Razor attribute. Names a field of the given type that is injected into Razor views.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class RazorInjectionAttribute : Attribute {
        /// <summary>
        /// Both values are plain strings, so nothing here checks that the named type or field
        /// exists.
        /// </summary>
        public RazorInjectionAttribute(string type, string fieldName) {
            Type = type;
            FieldName = fieldName;
        }

        public string Type { get; private set; }
        public string FieldName { get; private set; }
    }

    /// <summary>
    ///     Razor attribute. Indicates that the marked method is a Razor helper.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RazorHelperCommonAttribute : Attribute {
        public RazorHelperCommonAttribute() {}
    }

    /// <summary>
    ///     Razor attribute. Indicates that a property is a predefined Layout.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class RazorLayoutAttribute : Attribute {
        public RazorLayoutAttribute() {}
    }

    /// <summary>
    ///     Razor attribute. Indicates that a parameter or a method is a Razor write literal method.
    ///     Use this attribute for custom wrappers similar to
    ///     <c>System.Web.WebPages.WebPageBase.WriteLiteral(object)</c>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RazorWriteLiteralMethodAttribute : Attribute {
        public RazorWriteLiteralMethodAttribute() {}
    }

    /// <summary>
    ///     Razor attribute. Indicates that a parameter or a method is a Razor write method.
    ///     Use this attribute for custom wrappers similar to
    ///     <c>System.Web.WebPages.WebPageBase.Write(object)</c>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RazorWriteMethodAttribute : Attribute {
        public RazorWriteMethodAttribute() {}
    }

    /// <summary>
    ///     Razor attribute. Indicates that a parameter is a markup writer.
    ///     Use this attribute for custom wrappers similar to <c>System.Web.WebPages.WebPageBase.WriteTo(TextWriter, object)</c>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class RazorWriteMethodParameterAttribute : Attribute {
        public RazorWriteMethodParameterAttribute() {}
    }

    /// <summary>
    ///     Prevents the Member Reordering feature from tossing members of the marked class.
    /// </summary>
    /// <remarks>
    ///     The attribute must be mentioned in your member reordering patterns
    /// </remarks>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class NoReorder : Attribute {
        /// <summary>
        /// The class name has no Attribute suffix, so it is applied as NoReorder. Because it
        /// targets All, it can mark any member, not only classes.
        /// </summary>
        public NoReorder() {}
    }
}
