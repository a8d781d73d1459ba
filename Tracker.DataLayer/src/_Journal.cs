/*
 * Data-access base for the Journal table on the dOOdads OleDbEntity. It names the table, loads one
 * row by Id, and supplies the insert, update and delete commands, each of which calls a stored
 * procedure named by the schema prefix plus a fixed name, in brackets. Insert and update share
 * CreateParameters, which binds the four columns of the current row; delete binds Id only.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Collections.Specialized;
using MyGeneration.dOOdads;

namespace Tracker.DataLayer 
{
	/// <summary>
	/// Abstract base that maps one row of the Journal table; trips refer to it through JournalId.
	/// </summary>
	public abstract class _Journal : OleDbEntity
	{
		public _Journal()
		{
			this.QuerySource = "Journal";
			this.MappingName = "Journal";
		}

		public override string GetAutoKeyColumn()
		{
			// Reports Id to the base entity as the auto-key column.
			return "Id";
		}

		public virtual bool LoadByPrimaryKey(int Id)
		{
			ListDictionary parameters = new ListDictionary();
			// Each read of a Parameters getter builds a new OleDbParameter, because one parameter
			// object cannot belong to two commands' collections.
			parameters.Add(_Journal.Parameters.Id, Id);

			return base.LoadFromSql("[" + this.SchemaStoredProcedure + "proc_JournalLoadByPrimaryKey]", parameters);
		}

		protected override IDbCommand GetInsertCommand()
		{
			OleDbCommand cmd = new OleDbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "[" + this.SchemaStoredProcedure + "proc_JournalInsert]";
			this.CreateParameters(cmd);
			return cmd;
		}

		protected override IDbCommand GetUpdateCommand()
		{
			OleDbCommand cmd = new OleDbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "[" + this.SchemaStoredProcedure + "proc_JournalUpdate]";
			this.CreateParameters(cmd);
			return cmd;
		}

		protected override IDbCommand GetDeleteCommand()
		{
			OleDbCommand cmd = new OleDbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "[" + this.SchemaStoredProcedure + "proc_JournalDelete]";
			OleDbParameter p;
			// Delete needs only the key, read from the row's current version.
			p = cmd.Parameters.Add(_Journal.Parameters.Id);
			p.SourceColumn = ColumnNames.Id;
			p.SourceVersion = DataRowVersion.Current;
			return cmd;
		}

		private IDbCommand CreateParameters(OleDbCommand cmd)
		{
			// OleDb passes stored-procedure parameters by position, not by name, so the order Id,
			// Title, StartDate, EndDate must match the procedure's parameter list.
			OleDbParameter p;
			p = cmd.Parameters.Add(Parameters.Id);
			p.SourceColumn = ColumnNames.Id;
			p.SourceVersion = DataRowVersion.Current;

			p = cmd.Parameters.Add(Parameters.Title);
			p.SourceColumn = ColumnNames.Title;
			p.SourceVersion = DataRowVersion.Current;

			p = cmd.Parameters.Add(Parameters.StartDate);
			p.SourceColumn = ColumnNames.StartDate;
			p.SourceVersion = DataRowVersion.Current;

			p = cmd.Parameters.Add(Parameters.EndDate);
			p.SourceColumn = ColumnNames.EndDate;
			p.SourceVersion = DataRowVersion.Current;

			return cmd;
		}

		protected class Parameters
		{
			static public OleDbParameter Id
			{
				get
				{
					return new OleDbParameter("@Id", OleDbType.Numeric, 0);
				}
			}

			static public OleDbParameter Title
			{
				get
				{
					// Title is sent as Unicode text of up to 255 characters.
					return new OleDbParameter("@Title", OleDbType.VarWChar, 255);
				}
			}

			static public OleDbParameter StartDate
			{
				get
				{
					return new OleDbParameter("@StartDate", OleDbType.Date, 0);
				}
			}

			static public OleDbParameter EndDate
			{
				get
				{
					return new OleDbParameter("@EndDate", OleDbType.Date, 0);
				}
			}
		}

		public class ColumnNames
		{
			public const string Id = "Id";
			public const string Title = "Title";
			public const string StartDate = "StartDate";
			public const string EndDate = "EndDate";
		}
	}
}
