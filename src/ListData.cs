/*
 * Supplies option entries to list widgets. The base class gives a default answer for every hook:
 * no data, no default override, empty override text, and no-op init, update and save. Both
 * subclasses return an array set in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class ListDataBase : MonoBehaviour
{
    [System.Serializable]
    public class Data
    {
        public string text;
        public string description;
        public bool isDefault;
        public string value = "";
        /// <summary>
        /// An empty value falls back to the display text, so an entry needs only text unless it
        /// stores something different.
        /// </summary>
        public string GetValue()
        {
            if (value == "")
            {
                return text;
            }

            return value;
        }
    }
    public virtual Data[] GetListData()
    {
        return null;
    }

    public virtual void Init()
    {
    }
    public virtual void UpdateButton()
    {

    }
    public virtual void ExtraSetValue(GameObject fromObject)
    {

    }
    public virtual bool HasDefaultValueOverride()
    {
        return false;
    }
    public virtual string GetDefaultValueOverrideText()
    {
        return "";
    }
    public virtual void ExtraSave(string v)
    {

    }
}
public class ListData : ListDataBase
{
    public ListDataBase.Data[] datas;
    public override Data[] GetListData()
    {
        return datas;
    }
}
public class ListDataManual : ListDataBase
{
    public ListDataBase.Data[] datas;

    public override Data[] GetListData()
    {
        return datas;
    }
}
