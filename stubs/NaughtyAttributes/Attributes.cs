// Stand-in for NaughtyAttributes' ButtonAttribute and SliderAttribute: plain attributes that only keep their arguments and do nothing.
using System;

namespace NaughtyAttributes
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public class ButtonAttribute : Attribute
    {
        public ButtonAttribute()
        {
        }

        public ButtonAttribute(string text)
        {
            Text = text;
        }

        public string Text { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public class SliderAttribute : Attribute
    {
        public SliderAttribute(float min, float max)
        {
            MinValue = min;
            MaxValue = max;
        }

        public SliderAttribute(int min, int max)
        {
            MinValue = min;
            MaxValue = max;
        }

        public float MinValue { get; private set; }
        public float MaxValue { get; private set; }
    }
}
