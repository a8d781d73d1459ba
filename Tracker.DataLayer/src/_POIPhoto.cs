/*
 * Maps the POIPhoto table, with integer Id and POIId columns and three text columns, onto an
 * OleDb-backed dOOdads entity. Typed properties read and write the current row through base-class
 * accessors. The s_ variants expose the same columns as strings, where an empty string stands for
 * null. Where and Aggregate build query conditions by registering parameters on the entity's Query
 * object, and FlushData drops both cached clause objects. Loading runs stored procedures through
 * LoadFromSql, and the insert, update and delete command overrides return stored procedure
 * commands whose parameters take their values from the row's columns.
 */
#region Using Directives
using MyGeneration.dOOdads;
using System.Data;
using System.Data.OleDb;
using System.Collections;
using System.Collections.Specialized;
#endregion
namespace Tracker.DataLayer
{
	/// <summary>
	/// Abstract, so callers work through a concrete subclass; every column member here is virtual
	/// so that subclass can override it.
	/// </summary>
	public abstract class _POIPhoto : OleDbEntity
	{
		/// <summary>
		/// Sets both the table queried and the table name used for mapping to the same POIPhoto
		/// table.
		/// </summary>
		public _POIPhoto()
		{
			this.QuerySource = "POIPhoto";
			this.MappingName = "POIPhoto";
		}
		
		#region Parameters
		
			/// <summary>
			/// Each getter builds a new OleDbParameter instead of returning a shared one, because
			/// an ADO.NET parameter object can belong to only one parameter collection at a time.
			/// The numeric parameters use size 0, and the text parameters use 250 characters.
			/// </summary>
			protected class Parameters 
			{
				public static OleDbParameter Id
				{
					get { return new OleDbParameter("@Id", OleDbType.Numeric, 0); }
				}
				public static OleDbParameter POIId
				{
					get { return new OleDbParameter("@POIId", OleDbType.Numeric, 0); }
				}
				public static OleDbParameter PhotoPath1
				{
					get { return new OleDbParameter("@PhotoPath1", OleDbType.VarWChar, 250); }
				}
				public static OleDbParameter PhotoPath2
				{
					get { return new OleDbParameter("@PhotoPath2", OleDbType.VarWChar, 250); }
				}
				public static OleDbParameter PhotoFilename
				{
					get { return new OleDbParameter("@PhotoFilename", OleDbType.VarWChar, 250); }
				}
			}
			
		#endregion
		
		#region ColumnNames

		
		/// <summary>
		/// Database column names, which here match the property names exactly, so both lookup
		/// tables map each name to itself.
		/// </summary>
		public class ColumnNames
		{
			public const string Id = "Id";
			public const string POIId = "POIId";
			public const string PhotoPath1 = "PhotoPath1";
			public const string PhotoPath2 = "PhotoPath2";
			public const string PhotoFilename = "PhotoFilename";

			/// <summary>
			/// Builds the lookup table on first call and reuses it afterwards. An unknown name is
			/// not found in the Hashtable, so the method returns null, not an exception; for
			/// example, "POIId" returns "POIId" and "Photo" returns null.
			/// </summary>
			static public string ToPropertyName(string columnName)
			{
				if(ht == null)
				{
					ht = new Hashtable();
					
					ht[Id] = _POIPhoto.PropertyNames.Id;
					ht[POIId] = _POIPhoto.PropertyNames.POIId;
					ht[PhotoPath1] = _POIPhoto.PropertyNames.PhotoPath1;
					ht[PhotoPath2] = _POIPhoto.PropertyNames.PhotoPath2;
					ht[PhotoFilename] = _POIPhoto.PropertyNames.PhotoFilename;
				
				}
				return (string)ht[columnName];
			}

			/// <summary>
			/// Shared by all instances and filled once by ToPropertyName.
			/// </summary>
			static private Hashtable ht = null;
		}
		
		
		#endregion
		
		#region PropertyNames
		
		/// <summary>
		/// Property names paired with ColumnNames; ToColumnName is the reverse of
		/// ColumnNames.ToPropertyName.
		/// </summary>
		public class PropertyNames
		{
			public const string Id = "Id";
			public const string POIId = "POIId";
			public const string PhotoPath1 = "PhotoPath1";
			public const string PhotoPath2 = "PhotoPath2";
			public const string PhotoFilename = "PhotoFilename";

			
			/// <summary>
			/// Lazily fills its own table on the first call. A name with no entry yields null.
			/// </summary>
			static public string ToColumnName(string propertyName)
			{
				if(ht == null)
				{
					ht = new Hashtable();
					
					ht[Id] = _POIPhoto.ColumnNames.Id;
					ht[POIId] = _POIPhoto.ColumnNames.POIId;
					ht[PhotoPath1] = _POIPhoto.ColumnNames.PhotoPath1;
					ht[PhotoPath2] = _POIPhoto.ColumnNames.PhotoPath2;
					ht[PhotoFilename] = _POIPhoto.ColumnNames.PhotoFilename;
				
				}
				return (string)ht[propertyName];
			}

			static private Hashtable ht = null;
			 
		}
		#endregion		
		
		#region StringPropertyNames
		
		/// <summary>
		/// Names of the s_ string properties, each being the property name with an s_ prefix.
		/// </summary>
		public class StringPropertyNames
		{
			public const string Id = "s_Id";
			public const string POIId = "s_POIId";
			public const string PhotoPath1 = "s_PhotoPath1";
			public const string PhotoPath2 = "s_PhotoPath2";
			public const string PhotoFilename = "s_PhotoFilename";
		}
		#endregion
		
		#region Properties
	
		/// <summary>
		/// Typed column accessors pass the column name to the base class, which reads or writes
		/// that column of the current row.
		/// </summary>
		public virtual int Id
		{
			get
			{
				return base.Getint(ColumnNames.Id);
			}
			
			set
			{
				base.Setint(ColumnNames.Id, value);
			}
		}
		
		public virtual int POIId
		{
			get
			{
				return base.Getint(ColumnNames.POIId);
			}
			
			set
			{
				base.Setint(ColumnNames.POIId, value);
			}
		}
		
		public virtual string PhotoPath1
		{
			get
			{
				return base.Getstring(ColumnNames.PhotoPath1);
			}
			
			set
			{
				base.Setstring(ColumnNames.PhotoPath1, value);
			}
		}
		
		public virtual string PhotoPath2
		{
			get
			{
				return base.Getstring(ColumnNames.PhotoPath2);
			}
			
			set
			{
				base.Setstring(ColumnNames.PhotoPath2, value);
			}
		}
		
		public virtual string PhotoFilename
		{
			get
			{
				return base.Getstring(ColumnNames.PhotoFilename);
			}
			
			set
			{
				base.Setstring(ColumnNames.PhotoFilename, value);
			}
		}
		
		/// <summary>
		/// String view of Id: a null column reads back as an empty string, and assigning an empty
		/// string stores a database null.
		/// </summary>
		public virtual string s_Id
		{
			get
			{
				return IsColumnNull(ColumnNames.Id) ? string.Empty : GetintAsString(ColumnNames.Id);
			}
			
			set
			{
				// Only the exact empty string clears the column; any other text goes through
				// SetintAsString, and its result is stored through the typed Id property.
				if(string.Empty == value)
					SetColumnNull(ColumnNames.Id);
				else
					this.Id = SetintAsString(ColumnNames.Id, value);
			}
		}
		
		public virtual string s_POIId
		{
			get
			{
				return IsColumnNull(ColumnNames.POIId) ? string.Empty : GetintAsString(ColumnNames.POIId);
			}
			
			set
			{
				if(string.Empty == value)
					SetColumnNull(ColumnNames.POIId);
				else
					this.POIId = SetintAsString(ColumnNames.POIId, value);
			}
		}
		
		/// <summary>
		/// For text columns the s_ form differs from PhotoPath1 mainly in mapping null to and from
		/// an empty string.
		/// </summary>
		public virtual string s_PhotoPath1
		{
			get
			{
				return IsColumnNull(ColumnNames.PhotoPath1) ? string.Empty : GetstringAsString(ColumnNames.PhotoPath1);
			}
			
			set
			{
				if(string.Empty == value)
					SetColumnNull(ColumnNames.PhotoPath1);
				else
					this.PhotoPath1 = SetstringAsString(ColumnNames.PhotoPath1, value);
			}
		}
		
		public virtual string s_PhotoPath2
		{
			get
			{
				return IsColumnNull(ColumnNames.PhotoPath2) ? string.Empty : GetstringAsString(ColumnNames.PhotoPath2);
			}
			
			set
			{
				if(string.Empty == value)
					SetColumnNull(ColumnNames.PhotoPath2);
				else
					this.PhotoPath2 = SetstringAsString(ColumnNames.PhotoPath2, value);
			}
		}
		
		public virtual string s_PhotoFilename
		{
			get
			{
				return IsColumnNull(ColumnNames.PhotoFilename) ? string.Empty : GetstringAsString(ColumnNames.PhotoFilename);
			}
			
			set
			{
				if(string.Empty == value)
					SetColumnNull(ColumnNames.PhotoFilename);
				else
					this.PhotoFilename = SetstringAsString(ColumnNames.PhotoFilename, value);
			}
		}
		
		#endregion

		/// <summary>
		/// Only delegates to the base class; no column defaults are set here.
		/// </summary>
		public override void AddNew()
		{
			base.AddNew();
			
		}
		
		/// <summary>
		/// Clearing the cached clause objects first means the next use of Where or Aggregate builds
		/// fresh ones for the flushed data, not objects tied to earlier query state.
		/// </summary>
		public override void FlushData()
		{
			this._whereClause = null;
			this._aggregateClause = null;
			base.FlushData();
		}
		
		#region Where Clause
		/// <summary>
		/// Lets callers add column conditions to the entity's Query, either through cached
		/// per-column properties or through TearOff.
		/// </summary>
		public class WhereClause
		{
			public WhereClause(BusinessEntity entity)
			{
				this._entity = entity;
			}
			
			
			/// <summary>
			/// Created on first use and kept for the life of this clause.
			/// </summary>
			public TearOffWhereParameter TearOff
			{
				get
				{
					if(_tearOff == null)
					{
						_tearOff = new TearOffWhereParameter(this);
					}
				
					return _tearOff;
				}
			}

			#region WhereParameter TearOff's
			/// <summary>
			/// Each getter creates a new WhereParameter and adds it to the query, so reading
			/// TearOff.Id twice adds two separate conditions on Id, which is how a column can carry
			/// more than one condition.
			/// </summary>
			public class TearOffWhereParameter
			{
				public TearOffWhereParameter(WhereClause clause)
				{
					this._clause = clause;
				}
				
			
				public WhereParameter Id
				{
					get
					{
						WhereParameter where = new WhereParameter(_POIPhoto.ColumnNames.Id, _POIPhoto.Parameters.Id);
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
		
				public WhereParameter POIId
				{
					get
					{
						WhereParameter where = new WhereParameter(_POIPhoto.ColumnNames.POIId, _POIPhoto.Parameters.POIId);
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
		
				public WhereParameter PhotoPath1
				{
					get
					{
						WhereParameter where = new WhereParameter(_POIPhoto.ColumnNames.PhotoPath1, _POIPhoto.Parameters.PhotoPath1);
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
		
				public WhereParameter PhotoPath2
				{
					get
					{
						WhereParameter where = new WhereParameter(_POIPhoto.ColumnNames.PhotoPath2, _POIPhoto.Parameters.PhotoPath2);
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
		
				public WhereParameter PhotoFilename
				{
					get
					{
						WhereParameter where = new WhereParameter(_POIPhoto.ColumnNames.PhotoFilename, _POIPhoto.Parameters.PhotoFilename);
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
		
				private _POIPhoto.WhereClause _clause;
			}
			#endregion


			/// <summary>
			/// Unlike TearOff.Id, this caches the first parameter, so repeated reads of Where.Id
			/// return the same condition and add it to the query only once.
			/// </summary>
			public WhereParameter Id
			{
				get
				{
					if(_Id_W == null)
					{
						_Id_W = TearOff.Id;
					}
					return _Id_W;
				}
			}
	
			public WhereParameter POIId
			{
				get
				{
					if(_POIId_W == null)
					{
						_POIId_W = TearOff.POIId;
					}
					return _POIId_W;
				}
			}
	
			public WhereParameter PhotoPath1
			{
				get
				{
					if(_PhotoPath1_W == null)
					{
						_PhotoPath1_W = TearOff.PhotoPath1;
					}
					return _PhotoPath1_W;
				}
			}
	
			public WhereParameter PhotoPath2
			{
				get
				{
					if(_PhotoPath2_W == null)
					{
						_PhotoPath2_W = TearOff.PhotoPath2;
					}
					return _PhotoPath2_W;
				}
			}
	
			public WhereParameter PhotoFilename
			{
				get
				{
					if(_PhotoFilename_W == null)
					{
						_PhotoFilename_W = TearOff.PhotoFilename;
					}
					return _PhotoFilename_W;
				}
			}
	
			private WhereParameter _Id_W = null;
			private WhereParameter _POIId_W = null;
			private WhereParameter _PhotoPath1_W = null;
			private WhereParameter _PhotoPath2_W = null;
			private WhereParameter _PhotoFilename_W = null;
			
			/// <summary>
			/// Both steps are needed: clearing only the fields would leave the old conditions in
			/// the query, and flushing only the query would leave these properties returning
			/// parameters it no longer holds.
			/// </summary>
			public void WhereClauseReset()
			{
			
				_Id_W = null;
				_POIId_W = null;
				_PhotoPath1_W = null;
				_PhotoPath2_W = null;
				_PhotoFilename_W = null;
				this._entity.Query.FlushWhereParameters();
				
			}
			private BusinessEntity _entity;
			private TearOffWhereParameter _tearOff;
		}
	
		/// <summary>
		/// Created lazily for this entity and reused until FlushData sets it back to null.
		/// </summary>
		public WhereClause Where
		{
			get
			{
				if(_whereClause == null)
				{
					_whereClause = new WhereClause(this);
				}
		
				return _whereClause;
			}
		}

		private WhereClause _whereClause = null;
		#endregion	

		
		#region Aggregate Clause
		/// <summary>
		/// Mirrors WhereClause, but registers aggregate parameters on the Query and not conditions.
		/// </summary>
		public class AggregateClause
		{
			public AggregateClause(BusinessEntity entity)
			{
				this._entity = entity;
			}
			
			public TearOffAggregateParameter TearOff
			{
				get
				{
					if(_tearOff == null)
					{
						_tearOff = new TearOffAggregateParameter(this);
					}
				
					return _tearOff;
				}
			}

			#region AggregateParameter TearOff's
			/// <summary>
			/// As with the where tear-offs, every getter read adds one more aggregate parameter for
			/// that column.
			/// </summary>
			public class TearOffAggregateParameter
			{
				public TearOffAggregateParameter(AggregateClause clause)
				{
					this._clause = clause;
				}
				
			
				public AggregateParameter Id
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter(_POIPhoto.ColumnNames.Id, _POIPhoto.Parameters.Id);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}
		
				public AggregateParameter POIId
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter(_POIPhoto.ColumnNames.POIId, _POIPhoto.Parameters.POIId);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}
		
				public AggregateParameter PhotoPath1
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter(_POIPhoto.ColumnNames.PhotoPath1, _POIPhoto.Parameters.PhotoPath1);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}
		
				public AggregateParameter PhotoPath2
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter(_POIPhoto.ColumnNames.PhotoPath2, _POIPhoto.Parameters.PhotoPath2);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}
		
				public AggregateParameter PhotoFilename
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter(_POIPhoto.ColumnNames.PhotoFilename, _POIPhoto.Parameters.PhotoFilename);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}
		
				private _POIPhoto.AggregateClause _clause;
			}
			#endregion


			/// <summary>
			/// Cached, so the first read adds the aggregate to the query and later reads return
			/// that same object.
			/// </summary>
			public AggregateParameter Id
			{
				get
				{
					if(_Id_W == null)
					{
						_Id_W = TearOff.Id;
					}
					return _Id_W;
				}
			}
	
			public AggregateParameter POIId
			{
				get
				{
					if(_POIId_W == null)
					{
						_POIId_W = TearOff.POIId;
					}
					return _POIId_W;
				}
			}
	
			public AggregateParameter PhotoPath1
			{
				get
				{
					if(_PhotoPath1_W == null)
					{
						_PhotoPath1_W = TearOff.PhotoPath1;
					}
					return _PhotoPath1_W;
				}
			}
	
			public AggregateParameter PhotoPath2
			{
				get
				{
					if(_PhotoPath2_W == null)
					{
						_PhotoPath2_W = TearOff.PhotoPath2;
					}
					return _PhotoPath2_W;
				}
			}
	
			public AggregateParameter PhotoFilename
			{
				get
				{
					if(_PhotoFilename_W == null)
					{
						_PhotoFilename_W = TearOff.PhotoFilename;
					}
					return _PhotoFilename_W;
				}
			}
	
			private AggregateParameter _Id_W = null;
			private AggregateParameter _POIId_W = null;
			private AggregateParameter _PhotoPath1_W = null;
			private AggregateParameter _PhotoPath2_W = null;
			private AggregateParameter _PhotoFilename_W = null;

			/// <summary>
			/// Clears the cached parameters and the query's aggregate list together, so the two
			/// stay in step.
			/// </summary>
			public void AggregateClauseReset()
			{
			
				this._Id_W = null;
				this._POIId_W = null;
				this._PhotoPath1_W = null;
				this._PhotoPath2_W = null;
				this._PhotoFilename_W = null;
				this._entity.Query.FlushAggregateParameters();
			}
			
			private BusinessEntity _entity;
			private TearOffAggregateParameter _tearOff;
		}
		
		public AggregateClause Aggregate
		{
			get
			{	
				if(_aggregateClause == null)
				{
					_aggregateClause = new AggregateClause(this);
				}
				
				return _aggregateClause;
			}
		}
		
		/// <summary>
		/// Tells the base class that Id is the auto key column.
		/// </summary>
		public override string GetAutoKeyColumn() { return "Id"; } 
		
		private AggregateClause _aggregateClause = null;
		#endregion
	
		
		/// <summary>
		/// Runs the load-all stored procedure with no parameters. The schema prefix is placed
		/// inside the brackets, so the prefixed name is quoted as a single identifier.
		/// </summary>
		public bool LoadAll()
		{
			ListDictionary parameters = null;
			
			return base.LoadFromSql("[" + this.SchemaStoredProcedure + "proc_POIPhotoLoadAll]", parameters);
		}
		
		public virtual bool LoadByPrimaryKey(int Id)
		{	
		
		    ListDictionary parameters = new ListDictionary();
		    
		    parameters.Add(_POIPhoto.Parameters.Id, Id);
		    
			return base.LoadFromSql("[" + this.SchemaStoredProcedure + "proc_POIPhotoLoadByPrimaryKey]", parameters);
		}
		
		#region SqlInsertCommand
		/// <summary>
		/// Insert and update share CreateParameters, so both procedures receive all five columns in
		/// the same order.
		/// </summary>
		protected override IDbCommand GetInsertCommand()
		{
			OleDbCommand cmd = new OleDbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "[" + this.SchemaStoredProcedure + "proc_POIPhotoInsert]";
			CreateParameters(cmd);
			return cmd;
		}
		#endregion
		
		#region SqlUpdateCommand
		protected override IDbCommand GetUpdateCommand()
		{
			OleDbCommand cmd = new OleDbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "[" + this.SchemaStoredProcedure + "proc_POIPhotoUpdate]";
			CreateParameters(cmd);
			return cmd;			
		}
		#endregion
		
		#region SqlDeleteCommand
		/// <summary>
		/// Delete needs only the key, so just Id is bound, taken from the row's current version.
		/// </summary>
		protected override IDbCommand GetDeleteCommand()
		{
			OleDbCommand cmd = new OleDbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "[" + this.SchemaStoredProcedure + "proc_POIPhotoDelete]";
			OleDbParameter p;
			p = cmd.Parameters.Add(_POIPhoto.Parameters.Id);
			p.SourceColumn = ColumnNames.Id;
			p.SourceVersion = DataRowVersion.Current;
			
			return cmd;
		}
		#endregion
			
		/// <summary>
		/// The OleDb provider binds stored procedure parameters by position, so this order of Add
		/// calls has to match the procedures' parameter order. Each parameter takes its value from
		/// the named column of the row's current version when the command runs against a row.
		/// </summary>
		private IDbCommand CreateParameters(OleDbCommand cmd)
		{
		
			OleDbParameter p;
			p = cmd.Parameters.Add(_POIPhoto.Parameters.Id);
			p.SourceColumn = ColumnNames.Id;
			p.SourceVersion = DataRowVersion.Current;
			
			p = cmd.Parameters.Add(_POIPhoto.Parameters.POIId);
			p.SourceColumn = ColumnNames.POIId;
			p.SourceVersion = DataRowVersion.Current;
			
			p = cmd.Parameters.Add(_POIPhoto.Parameters.PhotoPath1);
			p.SourceColumn = ColumnNames.PhotoPath1;
			p.SourceVersion = DataRowVersion.Current;
			
			p = cmd.Parameters.Add(_POIPhoto.Parameters.PhotoPath2);
			p.SourceColumn = ColumnNames.PhotoPath2;
			p.SourceVersion = DataRowVersion.Current;
			
			p = cmd.Parameters.Add(_POIPhoto.Parameters.PhotoFilename);
			p.SourceColumn = ColumnNames.PhotoFilename;
			p.SourceVersion = DataRowVersion.Current;
			
			return cmd;
		}
	}
}
