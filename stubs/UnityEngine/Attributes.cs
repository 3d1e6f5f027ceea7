// Stand-in for UnityEngine's inspector and component attributes.
using System;

namespace UnityEngine {
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute {
    }

    public class HeaderAttribute : Attribute {
        /// <summary>
        /// The text is dropped here, whereas Unity keeps it in a public header field.
        /// </summary>
        public HeaderAttribute(string header) {
        }
    }

    public class RangeAttribute : Attribute {
        public RangeAttribute(float min, float max) {
        }
    }

    // Adds the components it names when its component is added.
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute {
        public readonly Type[] types;

        public RequireComponent(params Type[] types) {
            this.types = types;
        }
    }

    public sealed class CreateAssetMenuAttribute : Attribute {
        public string fileName { get; set; }

        public string menuName { get; set; }

        public int order { get; set; }
    }

    public sealed class ExecuteInEditMode : Attribute {
    }
}
