/*
 * Event data that asks for an export file name. The name starts at the constructor value and is
 * the only member a handler can change. The base entity and an optional report type, which is null
 * when omitted, are fixed at construction.
 */
using System;

namespace System
{
    [Serializable]
    public class ExportNameRequestEventArgs : EventArgs
    {
        private string name;
        private string reportTypeEntity;
        private object baseEntity;
        public ExportNameRequestEventArgs(object baseEntity, string name, string reportTypeEntity = null)
        {
            this.name = name;
            this.baseEntity = baseEntity;
            this.reportTypeEntity = reportTypeEntity;
        }

        public string ExportFileName
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        public object BaseEntity
        {
            get
            {
                return baseEntity;
            }
        }

        public string ReportTypeEntity
        {
            get
            {
                return reportTypeEntity;
            }
        }
    }
}
