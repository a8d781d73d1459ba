/*
 * Maps rows of the POI table or view to a typed entity built on the dOOdads OleDbEntity base.
 * Typed properties read and write the seven columns through the base getters and setters, and s_
 * properties expose the same columns as text, with an empty string standing for database null.
 * Loading, inserting, updating and deleting all run stored procedures whose names carry the
 * SchemaStoredProcedure prefix. Where and Aggregate build query conditions by registering
 * parameters on the base Query object, and FlushData drops both clause objects so the next use
 * starts from new ones.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Collections;
using System.Collections.Specialized;
using MyGeneration.dOOdads;

namespace Tracker.DataLayer
{
	/// <summary>
	/// Declared abstract, so code works with a concrete subclass that inherits all column access
	/// and stored procedure wiring from here.
	/// </summary>
	public abstract class _POI : OleDbEntity
	{
		#region Standard Constructor
		
		/// <summary>
		/// Both names are set to POI so the base has a source to read from and a mapping target
		/// before any load or save runs.
		/// </summary>
		public _POI()
		{						
			QuerySource = "POI";
			MappingName = "POI";
		}
		#endregion
		
		#region AddNew Methods
		public override void AddNew()
		{
			base.AddNew();
			
		}
		/// <summary>
		/// Names Id as the auto key column; Id is also one of the parameters bound by the insert
		/// command.
		/// </summary>
		public override string GetAutoKeyColumn()
		{
			return "Id";
		}
		#endregion
	
		#region FlushData Methods

		/// <summary>
		/// Sets both clause fields to null before the base flush, so the next read of Where or
		/// Aggregate builds a new clause whose per-column caches are empty instead of reusing
		/// parameters cached before the flush.
		/// </summary>
		public override void FlushData()
		{
			_whereClause = null;
			_aggregateClause = null;

			base.FlushData();
		}
		#endregion

		#region LoadAll Methods
		public bool LoadAll()
		{
			ListDictionary parameters = null;
			// Passes no parameters. The procedure name is the schema prefix plus the fixed name
			// inside brackets, so a prefix of dbo. gives [dbo.proc_POILoadAll].
			return base.LoadFromSql("[" + this.SchemaStoredProcedure + "proc_POILoadAll]", parameters);
		}
		#endregion

		#region LoadByPrimaryKey Methods
		
		public virtual bool LoadByPrimaryKey(int Id)
		{
			ListDictionary parameters = new ListDictionary();
			
			parameters.Add(_POI.Parameters.Id,Id);
			return base.LoadFromSql("[" + this.SchemaStoredProcedure + "proc_POILoadByPrimaryKey]", parameters);
		}
		#endregion
		
		#region Properties

		/// <summary>
		/// Each typed property hands its column name straight to the base accessor, so the string
		/// must match the column name exactly, as listed in ColumnNames.
		/// </summary>
		public virtual System.Int32 Id
		{
			get 
			{
				return base.Getint("Id");
			}
			set
			{
				base.Setint("Id", value);
			} 
		}

		public virtual System.Int32 TNS_Id
		{
			get 
			{
				return base.Getint("TNS_Id");
			}
			set
			{
				base.Setint("TNS_Id", value);
			} 
		}

		public virtual System.Int32 POItype_Id
		{
			get 
			{
				return base.Getint("POItype_Id");
			}
			set
			{
				base.Setint("POItype_Id", value);
			} 
		}

		public virtual System.String Name
		{
			get 
			{
				return base.Getstring("Name");
			}
			set
			{
				base.Setstring("Name", value);
			} 
		}

		public virtual System.Double Longitude
		{
			get 
			{
				return base.Getdouble("Longitude");
			}
			set
			{
				base.Setdouble("Longitude", value);
			} 
		}

		public virtual System.Double Latitude
		{
			get 
			{
				return base.Getdouble("Latitude");
			}
			set
			{
				base.Setdouble("Latitude", value);
			} 
		}

		public virtual System.String Description
		{
			get 
			{
				return base.Getstring("Description");
			}
			set
			{
				base.Setstring("Description", value);
			} 
		}

		/// <summary>
		/// The getter turns a null column into an empty string. The setter turns an empty string
		/// into a null column, and converts any other text with SetintAsString, then writes the
		/// result through the typed Id property. For example, setting "42" stores 42, while setting
		/// "" stores null and reading back gives "".
		/// </summary>
		public virtual string s_Id
		{
			get
			{ 
				return IsColumnNull("Id") ? string.Empty : GetintAsString("Id");
			} 
			set
			{	
				// The test compares against string.Empty only, so a null value is not treated as
				// empty and takes the conversion branch.
				if(string.Empty == value) 
					SetColumnNull("Id");
				else
					this.Id = SetintAsString("Id", value);
			}
		}

		public virtual string s_TNS_Id
		{
			get
			{ 
				return IsColumnNull("TNS_Id") ? string.Empty : GetintAsString("TNS_Id");
			} 
			set
			{	
				if(string.Empty == value) 
					SetColumnNull("TNS_Id");
				else
					this.TNS_Id = SetintAsString("TNS_Id", value);
			}
		}

		public virtual string s_POItype_Id
		{
			get
			{ 
				return IsColumnNull("POItype_Id") ? string.Empty : GetintAsString("POItype_Id");
			} 
			set
			{	
				if(string.Empty == value) 
					SetColumnNull("POItype_Id");
				else
					this.POItype_Id = SetintAsString("POItype_Id", value);
			}
		}

		public virtual string s_Name
		{
			get
			{ 
				return IsColumnNull("Name") ? string.Empty : GetstringAsString("Name");
			} 
			set
			{	
				if(string.Empty == value) 
					SetColumnNull("Name");
				else
					this.Name = SetstringAsString("Name", value);
			}
		}

		/// <summary>
		/// The empty-to-null rule also applies to this double column: assigning "12.5" passes
		/// through SetdoubleAsString and stores 12.5 through Longitude.
		/// </summary>
		public virtual string s_Longitude
		{
			get
			{ 
				return IsColumnNull("Longitude") ? string.Empty : GetdoubleAsString("Longitude");
			} 
			set
			{	
				if(string.Empty == value) 
					SetColumnNull("Longitude");
				else
					this.Longitude = SetdoubleAsString("Longitude", value);
			}
		}

		public virtual string s_Latitude
		{
			get
			{ 
				return IsColumnNull("Latitude") ? string.Empty : GetdoubleAsString("Latitude");
			} 
			set
			{	
				if(string.Empty == value) 
					SetColumnNull("Latitude");
				else
					this.Latitude = SetdoubleAsString("Latitude", value);
			}
		}

		public virtual string s_Description
		{
			get
			{ 
				return IsColumnNull("Description") ? string.Empty : GetstringAsString("Description");
			} 
			set
			{	
				if(string.Empty == value) 
					SetColumnNull("Description");
				else
					this.Description = SetstringAsString("Description", value);
			}
		}
		#endregion
		
		#region Where Clause
        /// <summary>
        /// Holds one cached WhereParameter per column for the entity it was given. Each parameter
        /// is registered with the entity's Query as soon as it is created, so callers only need to
        /// fill it in.
        /// </summary>
        public class WhereClause
        {
            public WhereClause(BusinessEntity entity)
            {
                _entity = entity;
            }
            
            /// <summary>
            /// Created once per clause and then reused. Unlike the cached properties below, every
            /// property read on it builds and registers a brand-new parameter.
            /// </summary>
            public TearOffWhereParameter TearOff
            {
                get
                {
                    if (_tearOff == null)
                    {
                        _tearOff = new TearOffWhereParameter(this);
                    }

                    return _tearOff;
                }
            }

			#region WhereParameter TearOff's
            /// <summary>
            /// Use this when one column needs more than one condition, such as a lower and an upper
            /// bound on Latitude, because each read adds another parameter to the same Query.
            /// </summary>
            public class TearOffWhereParameter
            {
                public TearOffWhereParameter(WhereClause clause)
                {
                    _clause = clause;
                }
                
				public WhereParameter Id
				{
					get
					{
						// The column name and a new typed OleDbParameter from Parameters define
						// the condition. Because it is added to Query here, simply reading this
						// property creates a condition.
						WhereParameter parm = new WhereParameter("Id",_POI.Parameters.Id);
                        _clause._entity.Query.AddWhereParameter(parm);
                        return parm;
					}
				}

				public WhereParameter TNS_Id
				{
					get
					{
						WhereParameter parm = new WhereParameter("TNS_Id",_POI.Parameters.TNS_Id);
                        _clause._entity.Query.AddWhereParameter(parm);
                        return parm;
					}
				}

				public WhereParameter POItype_Id
				{
					get
					{
						WhereParameter parm = new WhereParameter("POItype_Id",_POI.Parameters.POItype_Id);
                        _clause._entity.Query.AddWhereParameter(parm);
                        return parm;
					}
				}

				public WhereParameter Name
				{
					get
					{
						WhereParameter parm = new WhereParameter("Name",_POI.Parameters.Name);
                        _clause._entity.Query.AddWhereParameter(parm);
                        return parm;
					}
				}

				public WhereParameter Longitude
				{
					get
					{
						WhereParameter parm = new WhereParameter("Longitude",_POI.Parameters.Longitude);
                        _clause._entity.Query.AddWhereParameter(parm);
                        return parm;
					}
				}

				public WhereParameter Latitude
				{
					get
					{
						WhereParameter parm = new WhereParameter("Latitude",_POI.Parameters.Latitude);
                        _clause._entity.Query.AddWhereParameter(parm);
                        return parm;
					}
				}

				public WhereParameter Description
				{
					get
					{
						WhereParameter parm = new WhereParameter("Description",_POI.Parameters.Description);
                        _clause._entity.Query.AddWhereParameter(parm);
                        return parm;
					}
				}

                private WhereClause _clause;
            }
			#endregion

			#region WhereParameter Properties

			/// <summary>
			/// Returns the same parameter on every read until WhereClauseReset runs, so using
			/// Where.Id twice refers to a single condition, not two.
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

			public WhereParameter TNS_Id
			{
				get
				{ 
					if(_TNS_Id_W == null)
					{
						_TNS_Id_W = TearOff.TNS_Id;
					}
					return _TNS_Id_W;
				}
			}

			public WhereParameter POItype_Id
			{
				get
				{ 
					if(_POItype_Id_W == null)
					{
						_POItype_Id_W = TearOff.POItype_Id;
					}
					return _POItype_Id_W;
				}
			}

			public WhereParameter Name
			{
				get
				{ 
					if(_Name_W == null)
					{
						_Name_W = TearOff.Name;
					}
					return _Name_W;
				}
			}

			public WhereParameter Longitude
			{
				get
				{ 
					if(_Longitude_W == null)
					{
						_Longitude_W = TearOff.Longitude;
					}
					return _Longitude_W;
				}
			}

			public WhereParameter Latitude
			{
				get
				{ 
					if(_Latitude_W == null)
					{
						_Latitude_W = TearOff.Latitude;
					}
					return _Latitude_W;
				}
			}

			public WhereParameter Description
			{
				get
				{ 
					if(_Description_W == null)
					{
						_Description_W = TearOff.Description;
					}
					return _Description_W;
				}
			}
			#endregion
		
			#region Reset

			/// <summary>
			/// Clears all seven cached parameters and flushes the Query's where list together.
			/// After this, the next read of any property creates and registers a fresh parameter,
			/// so the caches and the query stay in step.
			/// </summary>
			public void WhereClauseReset()
			{
				_Id_W = null;
				_TNS_Id_W = null;
				_POItype_Id_W = null;
				_Name_W = null;
				_Longitude_W = null;
				_Latitude_W = null;
				_Description_W = null;
				this._entity.Query.FlushWhereParameters();
			}
			#endregion
			
			private WhereParameter _Id_W = null;
			private WhereParameter _TNS_Id_W = null;
			private WhereParameter _POItype_Id_W = null;
			private WhereParameter _Name_W = null;
			private WhereParameter _Longitude_W = null;
			private WhereParameter _Latitude_W = null;
			private WhereParameter _Description_W = null;

            /// <summary>
            /// The owning entity, whose Query receives every parameter created through this clause
            /// or its tear-off.
            /// </summary>
            private BusinessEntity _entity;
            private TearOffWhereParameter _tearOff;
        }

		/// <summary>
		/// Built on first read and kept in _whereClause until FlushData sets it back to null.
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
        /// Mirrors WhereClause for aggregate parameters, with the same lazy tear-off and the same
        /// per-column cache. Registration goes to the Query's aggregate list through
        /// AddAggregateParameter instead of the where list.
        /// </summary>
        public class AggregateClause
        {
            public AggregateClause(BusinessEntity entity)
            {
                _entity = entity;
            }
            
            public TearOffAggregateParameter TearOff
            {
                get
                {
                    if (_tearOff == null)
                    {
                        _tearOff = new TearOffAggregateParameter(this);
                    }

                    return _tearOff;
                }
            }

			#region AggregateParameter TearOff's
            public class TearOffAggregateParameter
            {
                public TearOffAggregateParameter(AggregateClause clause)
                {
                    _clause = clause;
                }
                
				public AggregateParameter Id
				{
					get
					{
						// Each read creates and registers a new aggregate parameter, so reading
						// TearOff.Id twice adds two entries to the Query.
						AggregateParameter parm = new AggregateParameter("Id",_POI.Parameters.Id);
                        _clause._entity.Query.AddAggregateParameter(parm);
                        return parm;
					}
				}

				public AggregateParameter TNS_Id
				{
					get
					{
						AggregateParameter parm = new AggregateParameter("TNS_Id",_POI.Parameters.TNS_Id);
                        _clause._entity.Query.AddAggregateParameter(parm);
                        return parm;
					}
				}

				public AggregateParameter POItype_Id
				{
					get
					{
						AggregateParameter parm = new AggregateParameter("POItype_Id",_POI.Parameters.POItype_Id);
                        _clause._entity.Query.AddAggregateParameter(parm);
                        return parm;
					}
				}

				public AggregateParameter Name
				{
					get
					{
						AggregateParameter parm = new AggregateParameter("Name",_POI.Parameters.Name);
                        _clause._entity.Query.AddAggregateParameter(parm);
                        return parm;
					}
				}

				public AggregateParameter Longitude
				{
					get
					{
						AggregateParameter parm = new AggregateParameter("Longitude",_POI.Parameters.Longitude);
                        _clause._entity.Query.AddAggregateParameter(parm);
                        return parm;
					}
				}

				public AggregateParameter Latitude
				{
					get
					{
						AggregateParameter parm = new AggregateParameter("Latitude",_POI.Parameters.Latitude);
                        _clause._entity.Query.AddAggregateParameter(parm);
                        return parm;
					}
				}

				public AggregateParameter Description
				{
					get
					{
						AggregateParameter parm = new AggregateParameter("Description",_POI.Parameters.Description);
                        _clause._entity.Query.AddAggregateParameter(parm);
                        return parm;
					}
				}

                private AggregateClause _clause;
            }
			#endregion

			#region AggregateParameter Properties

			/// <summary>
			/// Cached per column until AggregateClauseReset runs. These fields keep the _W suffix
			/// used in WhereClause, but they hold aggregate parameters.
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

			public AggregateParameter TNS_Id
			{
				get
				{
					if(_TNS_Id_W == null)
					{
						_TNS_Id_W = TearOff.TNS_Id;
					}
					return _TNS_Id_W;
				}
			}

			public AggregateParameter POItype_Id
			{
				get
				{
					if(_POItype_Id_W == null)
					{
						_POItype_Id_W = TearOff.POItype_Id;
					}
					return _POItype_Id_W;
				}
			}

			public AggregateParameter Name
			{
				get
				{
					if(_Name_W == null)
					{
						_Name_W = TearOff.Name;
					}
					return _Name_W;
				}
			}

			public AggregateParameter Longitude
			{
				get
				{
					if(_Longitude_W == null)
					{
						_Longitude_W = TearOff.Longitude;
					}
					return _Longitude_W;
				}
			}

			public AggregateParameter Latitude
			{
				get
				{
					if(_Latitude_W == null)
					{
						_Latitude_W = TearOff.Latitude;
					}
					return _Latitude_W;
				}
			}

			public AggregateParameter Description
			{
				get
				{
					if(_Description_W == null)
					{
						_Description_W = TearOff.Description;
					}
					return _Description_W;
				}
			}
			#endregion
		
			#region Reset

			/// <summary>
			/// Clears the caches and the Query's aggregate parameters together, so the next
			/// property read registers a fresh parameter rather than returning one the query no
			/// longer holds.
			/// </summary>
			public void AggregateClauseReset()
			{
				_Id_W = null;
				_TNS_Id_W = null;
				_POItype_Id_W = null;
				_Name_W = null;
				_Longitude_W = null;
				_Latitude_W = null;
				_Description_W = null;
				this._entity.Query.FlushAggregateParameters();
			}
			#endregion
			
			private AggregateParameter _Id_W = null;
			private AggregateParameter _TNS_Id_W = null;
			private AggregateParameter _POItype_Id_W = null;
			private AggregateParameter _Name_W = null;
			private AggregateParameter _Longitude_W = null;
			private AggregateParameter _Latitude_W = null;
			private AggregateParameter _Description_W = null;

            private BusinessEntity _entity;
            private TearOffAggregateParameter _tearOff;
        }
	
		/// <summary>
		/// Created on first read, like Where, and discarded by FlushData in the same way.
		/// </summary>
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

		private AggregateClause _aggregateClause = null;
		#endregion	
		
		#region Parameters
		
		/// <summary>
		/// Every getter returns a new OleDbParameter on each call, because an ADO.NET parameter can
		/// belong to only one parameter collection at a time. This way, the insert, update and
		/// delete commands and each where or aggregate parameter get their own instance. Size 0 is
		/// passed for the fixed-width numeric and double types, and Name is limited to 200 wide
		/// characters.
		/// </summary>
		protected class Parameters 
		{
			public static OleDbParameter Id
			{
				get { return new OleDbParameter("@Id", OleDbType.Numeric, 0); }
			}
			
			public static OleDbParameter TNS_Id
			{
				get { return new OleDbParameter("@TNS_Id", OleDbType.Numeric, 0); }
			}
			
			public static OleDbParameter POItype_Id
			{
				get { return new OleDbParameter("@POItype_Id", OleDbType.Numeric, 0); }
			}
			
			public static OleDbParameter Name
			{
				get { return new OleDbParameter("@Name", OleDbType.VarWChar, 200); }
			}
			
			public static OleDbParameter Longitude
			{
				get { return new OleDbParameter("@Longitude", OleDbType.Double, 0); }
			}
			
			public static OleDbParameter Latitude
			{
				get { return new OleDbParameter("@Latitude", OleDbType.Double, 0); }
			}
			
			public static OleDbParameter Description
			{
				get { return new OleDbParameter("@Description", OleDbType.LongVarWChar, 0); }
			}
			
		}		
		#endregion
		
		#region ColumnNames
		
		/// <summary>
		/// Column names and property names are identical here, so ToPropertyName maps each name to
		/// itself. A name that is not in the table returns null, because the Hashtable indexer
		/// yields null for a missing key.
		/// </summary>
		public class ColumnNames
		{ 
			public const string Id = "Id";
			public const string TNS_Id = "TNS_Id";
			public const string POItype_Id = "POItype_Id";
			public const string Name = "Name";
			public const string Longitude = "Longitude";
			public const string Latitude = "Latitude";
			public const string Description = "Description";

			static public string ToPropertyName(string columnName)
			{
				// The table is filled on the first call and reused by every later call.
				if(ht == null)
				{
					ht = new Hashtable();
					
					ht[Id] = _POI.PropertyNames.Id;
					ht[TNS_Id] = _POI.PropertyNames.TNS_Id;
					ht[POItype_Id] = _POI.PropertyNames.POItype_Id;
					ht[Name] = _POI.PropertyNames.Name;
					ht[Longitude] = _POI.PropertyNames.Longitude;
					ht[Latitude] = _POI.PropertyNames.Latitude;
					ht[Description] = _POI.PropertyNames.Description;
				}

				return (string)ht[columnName];
			}
			
			static private Hashtable ht = null; 
		}
		#endregion		
		
		#region PropertyNames
		
		/// <summary>
		/// The reverse of ColumnNames.ToPropertyName, with the same lazily built table and the same
		/// null result for an unknown name.
		/// </summary>
		public class PropertyNames
		{ 
			public const string Id = "Id";
			public const string TNS_Id = "TNS_Id";
			public const string POItype_Id = "POItype_Id";
			public const string Name = "Name";
			public const string Longitude = "Longitude";
			public const string Latitude = "Latitude";
			public const string Description = "Description";

			static public string ToColumnName(string propertyName)
			{
				if(ht == null)
				{
					ht = new Hashtable();
					
					ht[Id] = _POI.ColumnNames.Id;
					ht[TNS_Id] = _POI.ColumnNames.TNS_Id;
					ht[POItype_Id] = _POI.ColumnNames.POItype_Id;
					ht[Name] = _POI.ColumnNames.Name;
					ht[Longitude] = _POI.ColumnNames.Longitude;
					ht[Latitude] = _POI.ColumnNames.Latitude;
					ht[Description] = _POI.ColumnNames.Description;
				}

				return (string)ht[propertyName];
			}
			
			static private Hashtable ht = null; 
		}		
		#endregion
		
		#region StringPropertyNames
		
		/// <summary>
		/// Names of the s_ string properties, for code that refers to them by name. No lookup table
		/// maps these to or from column names.
		/// </summary>
		public class StringPropertyNames
		{ 
			public const string Id = "s_Id";
			public const string TNS_Id = "s_TNS_Id";
			public const string POItype_Id = "s_POItype_Id";
			public const string Name = "s_Name";
			public const string Longitude = "s_Longitude";
			public const string Latitude = "s_Latitude";
			public const string Description = "s_Description";
		}		
		#endregion
		
		#region IDbCommand Overides
		/// <summary>
		/// Insert and update share CreateParameters, so both procedures receive all seven columns,
		/// Id included, from the row's current version.
		/// </summary>
		protected override IDbCommand GetInsertCommand() 
		{
			OleDbCommand cmd = new OleDbCommand();
			cmd.CommandType = CommandType.StoredProcedure;

			cmd.CommandText = "[" + this.SchemaStoredProcedure + "proc_POIInsert]";
			CreateParameters(cmd);
			return cmd;
		}
		
		protected override IDbCommand GetUpdateCommand() 
		{
			OleDbCommand cmd = new OleDbCommand();
			cmd.CommandType = CommandType.StoredProcedure;

			cmd.CommandText = "[" + this.SchemaStoredProcedure + "proc_POIUpdate]";
			CreateParameters(cmd);
			return cmd;		
		}

		/// <summary>
		/// Delete binds only Id, taken from the row's current version, so the procedure identifies
		/// the row by key alone.
		/// </summary>
		protected override IDbCommand GetDeleteCommand() 
		{
			OleDbCommand cmd = new OleDbCommand();
			cmd.CommandType = CommandType.StoredProcedure;

			cmd.CommandText = "[" + this.SchemaStoredProcedure + "proc_POIDelete]";
			//Add Parameters
			OleDbParameter p;
			
			p = cmd.Parameters.Add(Parameters.Id);
			p.SourceColumn = "Id"; 
			p.SourceVersion = DataRowVersion.Current; 

			return cmd;
		}
				
		private IDbCommand CreateParameters(OleDbCommand cmd) 
		{
			//Add Parameters 
			OleDbParameter p;
			
			p = cmd.Parameters.Add(Parameters.Id);
			p.SourceColumn = "Id"; 
			p.SourceVersion = DataRowVersion.Current; 

			p = cmd.Parameters.Add(Parameters.TNS_Id);
			p.SourceColumn = "TNS_Id"; 
			p.SourceVersion = DataRowVersion.Current; 

			p = cmd.Parameters.Add(Parameters.POItype_Id);
			p.SourceColumn = "POItype_Id"; 
			p.SourceVersion = DataRowVersion.Current; 

			p = cmd.Parameters.Add(Parameters.Name);
			p.SourceColumn = "Name"; 
			p.SourceVersion = DataRowVersion.Current; 

			p = cmd.Parameters.Add(Parameters.Longitude);
			p.SourceColumn = "Longitude"; 
			p.SourceVersion = DataRowVersion.Current; 

			p = cmd.Parameters.Add(Parameters.Latitude);
			p.SourceColumn = "Latitude"; 
			p.SourceVersion = DataRowVersion.Current; 

			p = cmd.Parameters.Add(Parameters.Description);
			p.SourceColumn = "Description"; 
			p.SourceVersion = DataRowVersion.Current; 

			// Returns the same command it was given; both insert and update ignore the result and
			// return their own reference.
			return cmd;
		}
		#endregion
	}	
}
