using UnityEngine;

namespace WelreNo
{
    /// <summary>
    /// Marks an int field as an index into the GameManager list named by the setting
    /// (PointQuantifier or Characteristic), for the inspector.
    /// </summary>
    public class CustomSettingAttribute : PropertyAttribute
    {
        public CustomSetting setting;

        public CustomSettingAttribute(CustomSetting setting)
        {
            this.setting = setting;
        }
    }

    /// <summary>
    /// Marks an int field as a bit mask over the GameManager list named by the setting (Team, Tag
    /// or State): bit i stands for entry i.
    /// </summary>
    public class CustomSettingFlagsAttribute : PropertyAttribute
    {
        public CustomSetting setting;

        public CustomSettingFlagsAttribute(CustomSetting setting)
        {
            this.setting = setting;
        }
    }

    /// <summary>
    /// Bounds the length of a string field in the inspector.
    /// </summary>
    public class RangeStringAttribute : PropertyAttribute
    {
        public int minLength;
        public int maxLength;

        public RangeStringAttribute(int minLength, int maxLength)
        {
            this.minLength = minLength;
            this.maxLength = maxLength;
        }
    }

    /// <summary>
    /// Shows a message box in the inspector in place of the (dummy) field it sits on.
    /// </summary>
    public class HelpBoxAttribute : PropertyAttribute
    {
        public string text;
        public MessageType type;

        public HelpBoxAttribute(string text, MessageType type)
        {
            this.text = text;
            this.type = type;
        }
    }

    /// <summary>
    /// Marks an int field as an index into GameManager.resourceManagers, for the inspector.
    /// </summary>
    public class ResourceManagerConnectorAttribute : PropertyAttribute
    {
    }
}
