// Stand-in for the HBI analytics SDK (dorrania.Analytics): accepts events and sends nothing.
using System.Collections.Generic;

namespace dorrania {
    public class Analytics {
        public Analytics(string projectName, string sku, bool debug, string url) { }
        public void LogEvent(Dictionary<string, object> parameters) { }
        public void LogMonetizeEvent(Dictionary<string, object> parameters, int cents) { }
    }
}
