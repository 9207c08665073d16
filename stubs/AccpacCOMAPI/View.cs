/*
 * Stand-in for the Sage 300 COM API's views (AccpacCOMAPI.AccpacView and its fields): a record
 * buffer over a sample company table, read by key and updated.
 */
using System;
using Sage300.StandIn;

namespace AccpacCOMAPI
{
    public class AccpacView
    {
        private readonly AccpacSession _session;
        private readonly ViewCursor _cursor;

        internal AccpacView(AccpacSession session, ViewCursor cursor)
        {
            _session = session;
            _cursor = cursor;
            SystemAccess = tagSystemAccessEnum.VIEW_SYSACCS_NORMAL;
        }

        public tagSystemAccessEnum SystemAccess { get; set; }

        public AccpacViewFields Fields
        {
            get { return new AccpacViewFields(_cursor); }
        }

        public AccpacViewCompositeNames CompositeNames
        {
            // CompositeNames is null in this stub, whereas the real view returns its collection of
            // composite names.
            get { return null; }
        }

        /// <summary>
        /// Compose does nothing here, while the real view links itself with the views passed in.
        /// </summary>
        public void Compose(ref object views)
        {
        }

        public bool GoTop()
        {
            return _cursor.GoTop();
        }

        public bool Read()
        {
            return _cursor.Read();
        }

        public void Update()
        {
            try
            {
                _cursor.Update();
            }
            catch (Exception e)
            {
                throw _session.Errors.Raise(e.Message);
            }
        }

        /// <summary>Runs the view's process: WW0990 submits or approves a batch.</summary>
        public void Process()
        {
            try
            {
                ApprovalWorkflow.Process(_cursor);
            }
            catch (Exception e)
            {
                throw _session.Errors.Raise(e.Message);
            }
        }

        /// <summary>
        /// Close does nothing in this stub; the real view is released by it.
        /// </summary>
        public void Close()
        {
        }
    }

    public class AccpacViewCompositeNames
    {
        public int Count
        {
            get { return 0; }
        }

        public string Item(int index)
        {
            throw new IndexOutOfRangeException();
        }
    }

    public class AccpacViewFields
    {
        private readonly ViewCursor _cursor;

        internal AccpacViewFields(ViewCursor cursor)
        {
            _cursor = cursor;
        }

        public AccpacViewField this[object nameOrIndex]
        {
            get
            {
                var id = nameOrIndex is string ? _cursor.Definition.Field((string)nameOrIndex).Id : Convert.ToInt32(nameOrIndex);
                return get_FieldByID(id);
            }
        }

        public AccpacViewField get_FieldByID(int fieldId)
        {
            return new AccpacViewField(_cursor, _cursor.Definition.Field(fieldId).Id);
        }
    }

    public class AccpacViewField
    {
        private readonly ViewCursor _cursor;
        private readonly int _id;

        internal AccpacViewField(ViewCursor cursor, int id)
        {
            _cursor = cursor;
            _id = id;
        }

        public dynamic Value
        {
            get { return _cursor.Get(_id); }
        }

        public void PutWithoutVerification(ref object value)
        {
            _cursor.Put(_id, value);
        }
    }
}
