// Replacement of the Xamarin community toolkit's EventToCommandBehavior and TouchEffect.
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Behaviors
{
    /// <summary>Runs Command, with the event's args as its parameter, whenever the named event fires.</summary>
    public class EventToCommandBehavior : Behavior<VisualElement>
    {
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior));

        public string EventName { get; set; }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        protected override void OnAttachedTo(VisualElement bindable)
        {
            base.OnAttachedTo(bindable);
            SetBinding(BindingContextProperty, new Binding(nameof(BindingContext), source: bindable));
            // An unknown EventName leaves eventInfo null and fails here with a
            // NullReferenceException, where the toolkit throws its own ArgumentException; nothing
            // here removes the handler on detach, which the toolkit does.
            var eventInfo = bindable.GetType().GetRuntimeEvent(EventName);
            eventInfo.AddEventHandler(bindable, GetType().GetRuntimeMethods().First(method => method.Name == nameof(OnEvent)).CreateDelegate(eventInfo.EventHandlerType, this));
        }

        private void OnEvent(object sender, object eventArgs)
        {
            if (Command?.CanExecute(eventArgs) == true)
                Command.Execute(eventArgs);
        }
    }
}

namespace Xamarin.CommunityToolkit.Effects
{
    /// <summary>The command run when the view is touched; the platform runs it, and animates the touch.</summary>
    public static class TouchEffect
    {
        public static readonly BindableProperty CommandProperty =
            BindableProperty.CreateAttached("Command", typeof(ICommand), typeof(TouchEffect), null);

        public static readonly BindableProperty NativeAnimationProperty =
            BindableProperty.CreateAttached("NativeAnimation", typeof(bool), typeof(TouchEffect), false);

        public static readonly BindableProperty NativeAnimationBorderlessProperty =
            BindableProperty.CreateAttached("NativeAnimationBorderless", typeof(bool), typeof(TouchEffect), false);

        public static ICommand GetCommand(BindableObject view) => (ICommand)view.GetValue(CommandProperty);
        public static bool GetNativeAnimation(BindableObject view) => (bool)view.GetValue(NativeAnimationProperty);
        public static bool GetNativeAnimationBorderless(BindableObject view) => (bool)view.GetValue(NativeAnimationBorderlessProperty);
    }
}
