using System.IO;
namespace KeyProgrammer
{
    using System.Collections.Generic;
    using Melvator.DrasaVio.DataStore;
    using Melvator.DrasaVio.DataStore.Serialization;
    using System;
    using System.Xml.Serialization;
    // abstract base class
    internal abstract class ImportExportOperation
    {
        // derived class to implement that will run the op and fill in the Summary with any error condition or other info that should
        // be presented to the user as a summary of what happened.
        protected abstract void DoImportExport();

        public ImportExportOperation()
        {
        }
        public ImportExportOperation(string filePath)
        {
            FilePath = filePath;
        }

        // this is the function to call
        public void RunOperation()
        {
            _Summary = new ImportExportSummary();
            DoImportExport();
        }

        public String FilePath { get; set; }
        public ImportExportSummary Summary
        {
            get { return _Summary; }
        }
        private ImportExportSummary _Summary;

        public abstract ImportExportOperationType OperationType
        {
            get;
        }
    }

    internal class ImportExportSummary
    {
        public ImportExportSummary()
        {
        }

        public string Message { get; set; }
        public IList<object> Details
        {
            get { return details; }
        }
        private List<object> details = new List<object>();

        public int TotalProcessed { get; set; } = 0;
    }

    // export operations deal with xml just containing raw keys
    internal class XmlExportOperation : ImportExportOperation
    {
        public XmlExportOperation(string filepath, ICollection<DrasaVioKey> keysToExport)
            : base(filepath)
        {
            keys = new DrasaVioKey[keysToExport.Count];
            keysToExport.CopyTo(keys,0);
        }

        private DrasaVioKey[] keys = null;

        public override ImportExportOperationType OperationType
        {
            get { return ImportExportOperationType.Export; }
        }
        protected override void DoImportExport()
        {
            if (keys.Length > 0)
            {
                DataStoreBucketV1 db = new DataStoreBucketV1(keys, null, null);
                System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(db.GetType());
                using (StreamWriter sw = new StreamWriter(FilePath, false, System.Text.Encoding.UTF8))
                {
                    ser.Serialize(sw, db);
                }
            }

            Summary.TotalProcessed = keys.Length;
            Summary.Message = $"Exported {keys.Length} keys.";
        }

    }
}
