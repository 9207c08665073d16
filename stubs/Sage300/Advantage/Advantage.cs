/*
 * Stand-in for the Sage 300 .NET API (ACCPAC.Advantage): the enums that the module names, and the
 * fields of an open view, each read and written in the view's record buffer.
 */
using Sage300.StandIn;

namespace ACCPAC.Advantage
{
    public enum ProductSeries
    {
        Standard,
        Premium
    }

    public enum DBLinkType
    {
        Company,
        System
    }

    public class ViewFields
    {
        private readonly ViewCursor _cursor;

        public ViewFields(ViewCursor cursor)
        {
            _cursor = cursor;
        }

        public ViewField FieldByID(int fieldId)
        {
            return new ViewField(_cursor, _cursor.Definition.Field(fieldId).Id);
        }
    }

    public class ViewField
    {
        private readonly ViewCursor _cursor;
        private readonly int _id;

        public ViewField(ViewCursor cursor, int id)
        {
            _cursor = cursor;
            _id = id;
        }

        public object Value
        {
            get { return _cursor.Get(_id); }
        }

        public void SetValue(object value, bool verify)
        {
            _cursor.Put(_id, value);
        }
    }
}
