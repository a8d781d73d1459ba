/*
 * Data-access base for the Setting table. Both columns are read and written as strings through the
 * base entity's Getstring and Setstring. LoadAll reads every row, and the insert, update and
 * delete commands each call a bracketed stored procedure that carries the schema prefix.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Collections.Specialized;
using MyGeneration.dOOdads;

namespace Tracker.DataLayer 
{
	/// <summary>
	/// Abstract base that maps one row of the Setting table: a text key Id and its Value. The key
	/// is given by the caller, so there is no auto key column.
	/// </summary>
	public abstract class _Settings : OleDbEntity
	{
		public _Settings()
		{
			this.QuerySource = "Setting";
			this.MappingName = "Setting";
		}

		public bool LoadAll()
		{
			// The load-all procedure takes no parameters, so a null dictionary is passed.
			ListDictionary parameters = null;
			return base.LoadFromSql("[" + this.SchemaStoredProcedure + "proc_SettingLoadAll]", parameters);
		}

		public virtual System.String Id
		{
			get
			{
				// Reads the column through the base entity, by its name in ColumnNames.
				return base.Getstring(ColumnNames.Id);
			}
			set
			{
				base.Setstring(ColumnNames.Id, value);
			}
		}

		public virtual System.String Value
		{
			get
			{
				return base.Getstring(ColumnNames.Value);
			}
			set
			{
				base.Setstring(ColumnNames.Value, value);
			}
		}

		protected override IDbCommand GetInsertCommand()
		{
			OleDbCommand cmd = new OleDbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "[" + this.SchemaStoredProcedure + "proc_SettingInsert]";
			this.CreateParameters(cmd);
			return cmd;
		}

		protected override IDbCommand GetUpdateCommand()
		{
			OleDbCommand cmd = new OleDbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "[" + this.SchemaStoredProcedure + "proc_SettingUpdate]";
			this.CreateParameters(cmd);
			return cmd;
		}

		protected override IDbCommand GetDeleteCommand()
		{
			OleDbCommand cmd = new OleDbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "[" + this.SchemaStoredProcedure + "proc_SettingDelete]";
			OleDbParameter p;
			// Delete binds only the key, taken from the row's current version.
			p = cmd.Parameters.Add(Parameters.Id);
			p.SourceColumn = ColumnNames.Id;
			p.SourceVersion = DataRowVersion.Current;
			return cmd;
		}

		private IDbCommand CreateParameters(OleDbCommand cmd)
		{
			OleDbParameter p;
			// OleDb passes parameters by position, so Id must come before Value, as in the
			// procedures.
			p = cmd.Parameters.Add(Parameters.Id);
			p.SourceColumn = ColumnNames.Id;
			p.SourceVersion = DataRowVersion.Current;

			p = cmd.Parameters.Add(Parameters.Value);
			p.SourceColumn = ColumnNames.Value;
			p.SourceVersion = DataRowVersion.Current;

			return cmd;
		}

		protected class Parameters
		{
			static public OleDbParameter Id
			{
				get
				{
					// The key is Unicode text of up to 255 characters, while Value uses the long
					// Unicode type with size 0.
					return new OleDbParameter("@Id", OleDbType.VarWChar, 255);
				}
			}

			static public OleDbParameter Value
			{
				get
				{
					return new OleDbParameter("@Value", OleDbType.LongVarWChar, 0);
				}
			}
		}

		public class ColumnNames
		{
			public const string Id = "Id";
			public const string Value = "Value";
		}
	}
}
