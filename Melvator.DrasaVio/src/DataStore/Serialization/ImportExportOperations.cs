using System.Collections.Generic;

using Melvator.DrasaVio.Utilities;
using System.ComponentModel;
using System;

namespace Melvator.DrasaVio.DataStore.Serialization
{
	/// <summary>
	/// Base class for import export operations.
	/// operations are designed to be called on a background
	/// thread to allow reporting of progress for progress dialogs
	/// </summary>
	public abstract class ImportExportOperation
	{
		protected abstract void DoImportExport();
		public abstract ImportExportOperationType OperationType
		{
			get;
		}
		
		private string filePath;
		public string FilePath
		{
			get { return filePath; }
			set { filePath = value; }
		}

        /// <summary>
        /// Public delegate fields, not events, so any caller may replace or invoke them.
        /// </summary>
        public EventHandler<ProgressChangedEventArgs> ReportProgress;

		public EventHandler Cancel;

		private ImportExportSummary summary;
		
		public ImportExportSummary Summary
		{
			get { return summary; }
		}

		public bool Stop
		{
			get;
			set;
		}

		private IDataStore dataStore;

		protected IDataStore DataStore
		{
			get { return dataStore; }
		}
		
		/// <summary>
		/// This constructor leaves the data store and Cancel unset, so subclasses using it must not
		/// rely on either.
		/// </summary>
		public ImportExportOperation()
		{
			
		}
		
		public ImportExportOperation(string filePath,IDataStore dataStore)
		{
			this.filePath = filePath;
			this.dataStore = dataStore;
			// Invoking Cancel only sets Stop; the subclass has to check Stop itself.
			this.Cancel = new EventHandler(SetStop);
		}
		
		public void RunOperation()
		{
			// A new summary for every run, so results from an earlier run are discarded.
			summary = new ImportExportSummary();
			DoImportExport();
		}
		
		private void SetStop(object sender, EventArgs e)
		{
			Stop = true;
		}
		
	}
	
	
	/// <summary>
	/// Communicates the total processed and details about each,
	/// as well as a summary message when done.
	/// </summary>
	public class ImportExportSummary
	{
		private string message;
		private int totalProcessed;
		
		private List<object> details = new List<object>();
		
		public string Message
		{
			get { return message; }
			set { message = value; }
		}
		
		public int TotalProcessed
		{
			get { return totalProcessed; }
			set { totalProcessed = value; }
		}
		
		public IList<object> Details
		{
			get { return details; }
		}
	}
}
