using Xamarin.CommunityToolkit.Helpers;
using ZalvaTra.DAL.Models;

namespace ZalvaTra.UI.ViewModels;

public class LessonInfoViewModel : BaseViewModel
{
    public LessonInfoViewModel(LessonInfo lessonInfo)
    {
        LessonInfo = lessonInfo;
        Statistics = new LocalizedString(() => string.Join("\n", lessonInfo.Events.GroupBy(e => e.Type).Select(events =>
            string.Format(Translate("StatisticsLine"), events.Key, events.Count(e => e.End <= DateTime.Now), events.Count()))));
    }

    public LessonInfo LessonInfo { get; }

    /// <summary>For each type of the lesson's events, how many have taken place and how many there are.</summary>
    public LocalizedString Statistics { get; }
}
