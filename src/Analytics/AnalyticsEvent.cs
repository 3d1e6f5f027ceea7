/*
 * Builds named analytics events by chaining calls. Each setter writes into one parameter
 * dictionary and returns the same event, which IAnalyticsService then takes.
 */
using System.Collections.Generic;
using System.Linq;

namespace CalsaLio.Analytics {
    public interface IAnalyticsService {
        void LogEvent(AnalyticsEvent e);
        void LogMonetizationEvent(MonetizationAnalyticsEvent e);
    }

    /// <summary>
    /// An event and its parameters; the name is a parameter too ("event"), for services that get only the parameters.
    /// </summary>
    public class AnalyticsEvent {
        /// <summary>
        /// Keys are unique, so setting a key twice keeps the last value. Passing "event" to
        /// Parameter replaces the copied name while EventName keeps the original.
        /// </summary>
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public string EventName { get; }

        /// <summary>
        /// Protected, so outside subclasses Create is the way to make one.
        /// </summary>
        protected AnalyticsEvent(string eventName) {
            EventName = eventName;
            parameters["event"] = eventName;
        }

        public static AnalyticsEvent Create(string eventName) => new AnalyticsEvent(eventName);

        public AnalyticsEvent Parameter(string key, object value) {
            parameters[key] = value;
            return this;
        }

        public AnalyticsEvent ST1(string value) => Parameter("st1", value);
        public AnalyticsEvent ST2(string value) => Parameter("st2", value);
        public AnalyticsEvent ST3(string value) => Parameter("st3", value);
        public AnalyticsEvent Value(int value) => Parameter("value", value);

        /// <summary>
        /// Create("jump").Value(3) gives something like jump {event=jump, value=3}; pair order
        /// follows the dictionary's enumeration, and a null value prints as nothing after "=".
        /// </summary>
        public override string ToString() => EventName + " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}";
    }
}
