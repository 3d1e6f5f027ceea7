/*
 * Base command that gives subclasses the analytics service and a shortcut to the shared event
 * factory.
 */
using JetBrains.Annotations;
using CalsaLio.Strange;

namespace CalsaLio.Analytics.Commands
{
    public abstract class AnalyticsCommand : HCommand
    {
        [Inject] protected AnalyticsEventFactory factory;
        [Inject] protected IAnalyticsService analytics;

        protected AnalyticsEvent Event(string eventName)
        {
            return factory.CreateEvent(eventName);
        }
    }
}
