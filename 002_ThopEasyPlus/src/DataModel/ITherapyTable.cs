/*
 * Therapy collection contract: the table creates therapy records and callers add them back.
 */
using System.Collections.Generic;

namespace ThopEasyPlus.DataModel
{
    public interface ITherapyTable
    {
        IEnumerable<ITherapyData> Therapies { get; }

        ITherapyData CreateTherapy();
        void AddTherapy(ITherapyData therapy);
    }
}
