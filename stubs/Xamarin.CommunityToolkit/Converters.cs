// Replacement of the Xamarin community toolkit's converters that the app uses.
using System.Collections;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Xamarin.CommunityToolkit.Converters;

public abstract class ValueConverterExtension : IValueConverter, IMarkupExtension<IValueConverter>
{
    private readonly Func<object, bool> convert;

    protected ValueConverterExtension(Func<object, bool> convert) => this.convert = convert;

    protected static bool IsNullOrEmpty(object value) => value == null || value as string == "";

    protected static bool HasItems(object value) => (value as IEnumerable)?.GetEnumerator().MoveNext() == true;

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => convert(value);

    /// <summary>
    /// ConvertBack throws for every converter here, InvertedBoolConverter included, whose toolkit
    /// version inverts the value back.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
        throw new NotSupportedException();

    public IValueConverter ProvideValue(IServiceProvider serviceProvider) => this;

    object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => this;
}

public class InvertedBoolConverter : ValueConverterExtension
{
    public InvertedBoolConverter() : base(value => !(bool)value) { }
}

public class IsNullOrEmptyConverter : ValueConverterExtension
{
    public IsNullOrEmptyConverter() : base(IsNullOrEmpty) { }
}

public class IsNotNullOrEmptyConverter : ValueConverterExtension
{
    public IsNotNullOrEmptyConverter() : base(value => !IsNullOrEmpty(value)) { }
}

public class ListIsNullOrEmptyConverter : ValueConverterExtension
{
    public ListIsNullOrEmptyConverter() : base(value => !HasItems(value)) { }
}

public class ListIsNotNullOrEmptyConverter : ValueConverterExtension
{
    public ListIsNotNullOrEmptyConverter() : base(HasItems) { }
}

public enum MultiBindingCondition { All }

/// <summary>True when every value is true (ConditionType All).</summary>
public class VariableMultiValueConverter : IMultiValueConverter, IMarkupExtension<IMultiValueConverter>
{
    public MultiBindingCondition ConditionType { get; set; }

    /// <summary>
    /// ConditionType is never read, so every setting acts as All; the toolkit also handles Any,
    /// None and count conditions.
    /// </summary>
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) =>
        values.All(value => value is true);

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) =>
        throw new NotSupportedException();

    public IMultiValueConverter ProvideValue(IServiceProvider serviceProvider) => this;

    object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => this;
}
