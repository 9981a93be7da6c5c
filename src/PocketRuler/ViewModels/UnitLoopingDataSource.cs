/*
 * Lets a looping selector toggle between the two unit strings cm and inch, starting on cm.
 */
using System;

namespace PocketRuler.ViewModels
{
    public class UnitLoopingDataSource : LoopingDataSourceBase
    {
        public UnitLoopingDataSource()
        {
            SelectedItem = "cm";
        }

        public override object GetNext(object relativeTo)
        {
            // Both directions return the other unit; the comparison is case-sensitive, so any
            // string other than exactly cm steps to cm.
            if (((string)relativeTo).Equals("cm"))
            {
                return "inch";
            }
            else
            {
                return "cm";
            }
        }

        public override object GetPrevious(object relativeTo)
        {
            if (((string)relativeTo).Equals("cm"))
            {
                return "inch";
            }
            else
            {
                return "cm";
            }
        }

    }
}
