// Replacement of the Xamarin community toolkit's converters that the app uses.
using System.Collections;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Xamarin.CommunityToolkit.Converters;

public abstract class ValueConverterExtension : IValueConverter, IMarkupExtension<IValueConverter>
{
    public abstract object Convert(object value, Type targetType, object parameter, CultureInfo culture);

    public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
        throw new NotSupportedException();

    public IValueConverter ProvideValue(IServiceProvider serviceProvider) => this;

    object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => this;
}

public class InvertedBoolConverter : ValueConverterExtension
{
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !(bool)value;
}

public class IsNullOrEmptyConverter : ValueConverterExtension
{
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
        value == null || value is string text && text.Length == 0;
}

public class IsNotNullOrEmptyConverter : IsNullOrEmptyConverter
{
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
        !(bool)base.Convert(value, targetType, parameter, culture);
}

public class ListIsNullOrEmptyConverter : ValueConverterExtension
{
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
        !((value as IEnumerable)?.GetEnumerator().MoveNext() ?? false);
}

public class ListIsNotNullOrEmptyConverter : ListIsNullOrEmptyConverter
{
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
        !(bool)base.Convert(value, targetType, parameter, culture);
}

public enum MultiBindingCondition { All }

/// <summary>True when every value is true (ConditionType All).</summary>
public class VariableMultiValueConverter : IMultiValueConverter, IMarkupExtension<IMultiValueConverter>
{
    public MultiBindingCondition ConditionType { get; set; }

    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) =>
        values.All(value => value is true);

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) =>
        throw new NotSupportedException();

    public IMultiValueConverter ProvideValue(IServiceProvider serviceProvider) => this;

    object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => this;
}
