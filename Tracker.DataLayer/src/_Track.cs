/*
 * Maps rows of the Track table to typed properties on top of the dOOdads OleDbEntity base, which
 * holds the loaded data and is reached only through column names. Loading calls bracketed stored
 * procedures named from SchemaStoredProcedure plus a fixed proc_Track name. Saving hands the base
 * insert, update and delete commands whose OleDb parameters are bound to row columns by name and
 * by position. Filters and aggregates are built through lazily created Where and Aggregate clause
 * objects, which register their parameters on the entity's Query; FlushData drops both objects so
 * the next use starts afresh. Nested name classes hold the column and property names and translate
 * between them.
 */
using System;
using System.Data;
using System.Data.OleDb;
using MyGeneration.dOOdads;

namespace Tracker.DataLayer
{
    /// <summary>
    /// Abstract, so it is used through a subclass. Every property below reads and writes the
    /// current row only by passing a ColumnNames constant to the base, so those constants must
    /// match the column names that the loads return.
    /// </summary>
    public abstract class _Track : MyGeneration.dOOdads.OleDbEntity
    {
        /// <summary>
        /// Each property builds a new OleDbParameter on every read instead of sharing one instance,
        /// because an ADO.NET parameter can belong to only one parameter collection at a time. This
        /// lets the load, where, aggregate and save code each add their own copy. Numeric, date and
        /// long-text types get size 0, while the short text types carry a length.
        /// </summary>
        protected class Parameters
        {
            /// <summary>
            /// Numeric with size 0. Id and TripId both use this type even though their properties
            /// are int.
            /// </summary>
            public  static OleDbParameter Id { get { return new OleDbParameter("@Id", OleDbType.Numeric, 0); } }
            public  static OleDbParameter TripId { get { return new OleDbParameter("@TripId", OleDbType.Numeric, 0); } }
            /// <summary>
            /// VarWChar with a length of 255 characters, the same as Weather; Wind uses 50.
            /// </summary>
            public  static OleDbParameter TrackName { get { return new OleDbParameter("@TrackName", OleDbType.VarWChar, 255); } }
            /// <summary>
            /// Date with size 0, shared by StartDate and EndDate.
            /// </summary>
            public  static OleDbParameter StartDate { get { return new OleDbParameter("@StartDate", OleDbType.Date, 0); } }
            public  static OleDbParameter EndDate { get { return new OleDbParameter("@EndDate", OleDbType.Date, 0); } }
            /// <summary>
            /// LongVarWChar with size 0 is used for the three long-text columns: both descriptions
            /// and Gpx.
            /// </summary>
            public  static OleDbParameter DescriptionPublic { get { return new OleDbParameter("@DescriptionPublic", OleDbType.LongVarWChar, 0); } }
            public  static OleDbParameter DescriptionPrivate { get { return new OleDbParameter("@DescriptionPrivate", OleDbType.LongVarWChar, 0); } }
            public  static OleDbParameter Weather { get { return new OleDbParameter("@Weather", OleDbType.VarWChar, 255); } }
            public  static OleDbParameter Wind { get { return new OleDbParameter("@Wind", OleDbType.VarWChar, 50); } }
            public  static OleDbParameter Gpx { get { return new OleDbParameter("@Gpx", OleDbType.LongVarWChar, 0); } }
        }

        /// <summary>
        /// Sets both the base QuerySource and MappingName to the same literal, Track; changing only
        /// one of them would leave the two out of step.
        /// </summary>
        public _Track()
        {
            this.QuerySource = "Track";
            this.MappingName = "Track";
        }

        /// <summary>
        /// Adds nothing of its own and only forwards to base.AddNew, so it behaves exactly like the
        /// base method.
        /// </summary>
        public override void AddNew()
        {
            base.AddNew();
        }

        /// <summary>
        /// Returns the literal Id, which is the same text as ColumnNames.Id; the two have to stay
        /// in step if the key column is renamed.
        /// </summary>
        public override string GetAutoKeyColumn()
        {
            return "Id";
        }

        /// <summary>
        /// Drops the cached Where and Aggregate clause objects before letting the base clear its
        /// data.
        /// </summary>
        public override void FlushData()
        {
            // If these fields were not cleared, the Where and Aggregate properties would keep
            // returning the old clause objects, whose cached parameter fields still point at
            // parameters registered before the flush. Setting them to null makes the next access
            // build a new clause.
            this._whereClause = null;
            this._aggregateClause = null;
            base.FlushData();
        }

        public bool LoadAll()
        {
            // No parameters are passed, so the variable stays null rather than becoming an empty
            // dictionary.
            System.Collections.Specialized.ListDictionary parameters = null;
            // The brackets wrap the schema prefix and the procedure name as one identifier, so a
            // prefix of dbo. gives [dbo.proc_TrackLoadAll]. The bool returned is whatever the base
            // load reports.
            return base.LoadFromSql("[" + this.SchemaStoredProcedure + "proc_TrackLoadAll]" , parameters);
        }

        /// <summary>
        /// Loads one record through proc_TrackLoadByPrimaryKey, using the same bracketed prefix as
        /// LoadAll. It is virtual, so a subclass may replace the lookup.
        /// </summary>
        public virtual bool LoadByPrimaryKey(int Id)
        {
            System.Collections.Specialized.ListDictionary parameters = new System.Collections.Specialized.ListDictionary();
            // The dictionary key is a fresh @Id OleDbParameter and the value is the int key; for
            // example, @Id maps to 42.
            parameters.Add(_Track.Parameters.Id, Id);

            return base.LoadFromSql("[" + this.SchemaStoredProcedure + "proc_TrackLoadByPrimaryKey]" , parameters);
        }
        #region Properties

        /// <summary>
        /// Each typed property is a thin wrapper: the getter and setter pass the ColumnNames
        /// constant to the base typed accessor, and no value is stored in this class. All of them
        /// are virtual, and the s_ setters below assign through them, so an override here also
        /// affects string-based writes.
        /// </summary>
        public virtual int Id
        {
            get { return base.Getint(ColumnNames.Id); }
            set { base.Setint(ColumnNames.Id, value); }
        }

        public virtual int TripId
        {
            get { return base.Getint(ColumnNames.TripId); }
            set { base.Setint(ColumnNames.TripId, value); }
        }

        /// <summary>
        /// String columns go through Getstring and Setstring with the TrackName column name.
        /// </summary>
        public virtual string TrackName
        {
            get { return base.Getstring(ColumnNames.TrackName); }
            set { base.Setstring(ColumnNames.TrackName, value); }
        }

        /// <summary>
        /// DateTime columns use GetDateTime and SetDateTime. StartDate and EndDate are independent,
        /// and nothing here checks their order.
        /// </summary>
        public virtual System.DateTime StartDate
        {
            get { return base.GetDateTime(ColumnNames.StartDate); }
            set { base.SetDateTime(ColumnNames.StartDate, value); }
        }

        public virtual System.DateTime EndDate
        {
            get { return base.GetDateTime(ColumnNames.EndDate); }
            set { base.SetDateTime(ColumnNames.EndDate, value); }
        }

        public virtual string DescriptionPublic
        {
            get { return base.Getstring(ColumnNames.DescriptionPublic); }
            set { base.Setstring(ColumnNames.DescriptionPublic, value); }
        }

        public virtual string DescriptionPrivate
        {
            get { return base.Getstring(ColumnNames.DescriptionPrivate); }
            set { base.Setstring(ColumnNames.DescriptionPrivate, value); }
        }

        public virtual string Weather
        {
            get { return base.Getstring(ColumnNames.Weather); }
            set { base.Setstring(ColumnNames.Weather, value); }
        }

        public virtual string Wind
        {
            get { return base.Getstring(ColumnNames.Wind); }
            set { base.Setstring(ColumnNames.Wind, value); }
        }

        /// <summary>
        /// Gpx is held as a plain string, matching the LongVarWChar parameter used for it.
        /// </summary>
        public virtual string Gpx
        {
            get { return base.Getstring(ColumnNames.Gpx); }
            set { base.Setstring(ColumnNames.Gpx, value); }
        }


        /// <summary>
        /// Convenience method provided to deal with Columns in the Database that 
        /// allow for Nulls when your business rules do not
        /// 
        /// Maps to Track.Id
        /// 
        /// </summary>
        public virtual string s_Id
        {
            // Checks the column for null first and returns an empty string in that case, so the
            // base string conversion is reached only for non-null values.
            get
            {
                if (this.IsColumnNull(ColumnNames.Id))
                    return string.Empty;
                else
                    return base.GetintAsString(ColumnNames.Id);
            }

            // Writing an empty string sets the column to null. Any other text is converted by
            // SetintAsString, and the result is assigned through the virtual Id property.
            set
            {
                // Only string.Empty matches this check. A null value does not match and is passed
                // on to the conversion, so null and empty strings take different paths on the way
                // in.
                if(string.Empty == value)
                    this.SetColumnNull(ColumnNames.Id);
                else
                    this.Id = base.SetintAsString(ColumnNames.Id, value);
            }
        }

        /// <summary>
        /// Convenience method provided to deal with Columns in the Database that 
        /// allow for Nulls when your business rules do not
        /// 
        /// Maps to Track.TripId
        /// 
        /// </summary>
        public virtual string s_TripId
        {
            // Same null-to-empty mapping as s_Id, applied to TripId.
            get
            {
                if (this.IsColumnNull(ColumnNames.TripId))
                    return string.Empty;
                else
                    return base.GetintAsString(ColumnNames.TripId);
            }

            // An empty string clears TripId to null. Other text, such as 7, is converted and
            // written through the TripId property.
            set
            {
                if(string.Empty == value)
                    this.SetColumnNull(ColumnNames.TripId);
                else
                    this.TripId = base.SetintAsString(ColumnNames.TripId, value);
            }
        }

        /// <summary>
        /// Convenience method provided to deal with Columns in the Database that 
        /// allow for Nulls when your business rules do not
        /// 
        /// Maps to Track.TrackName
        /// 
        /// </summary>
        public virtual string s_TrackName
        {
            // Returns an empty string when TrackName is null and the column text otherwise.
            get
            {
                if (this.IsColumnNull(ColumnNames.TrackName))
                    return string.Empty;
                else
                    return base.GetstringAsString(ColumnNames.TrackName);
            }

            // For text columns, this pattern makes an empty name and a null name the same thing.
            // Writing an empty string stores null, and reading null returns an empty string, so
            // the two cannot be told apart after a round trip.
            set
            {
                if(string.Empty == value)
                    this.SetColumnNull(ColumnNames.TrackName);
                else
                    this.TrackName = base.SetstringAsString(ColumnNames.TrackName, value);
            }
        }

        /// <summary>
        /// Convenience method provided to deal with Columns in the Database that 
        /// allow for Nulls when your business rules do not
        /// 
        /// Maps to Track.StartDate
        /// 
        /// </summary>
        public virtual string s_StartDate
        {
            // A non-null date is turned into text by GetDateTimeAsString, so the format is
            // whatever that base method produces.
            get
            {
                if (this.IsColumnNull(ColumnNames.StartDate))
                    return string.Empty;
                else
                    return base.GetDateTimeAsString(ColumnNames.StartDate);
            }

            // An empty string stores null. Other text is parsed by SetDateTimeAsString before
            // being written through the StartDate property.
            set
            {
                if(string.Empty == value)
                    this.SetColumnNull(ColumnNames.StartDate);
                else
                    this.StartDate = base.SetDateTimeAsString(ColumnNames.StartDate, value);
            }
        }

        /// <summary>
        /// Convenience method provided to deal with Columns in the Database that 
        /// allow for Nulls when your business rules do not
        /// 
        /// Maps to Track.EndDate
        /// 
        /// </summary>
        public virtual string s_EndDate
        {
            // Same date-to-text reading as s_StartDate, for EndDate.
            get
            {
                if (this.IsColumnNull(ColumnNames.EndDate))
                    return string.Empty;
                else
                    return base.GetDateTimeAsString(ColumnNames.EndDate);
            }

            // An empty string stores null in EndDate; other text is parsed and written through
            // EndDate.
            set
            {
                if(string.Empty == value)
                    this.SetColumnNull(ColumnNames.EndDate);
                else
                    this.EndDate = base.SetDateTimeAsString(ColumnNames.EndDate, value);
            }
        }

        /// <summary>
        /// Convenience method provided to deal with Columns in the Database that 
        /// allow for Nulls when your business rules do not
        /// 
        /// Maps to Track.DescriptionPublic
        /// 
        /// </summary>
        public virtual string s_DescriptionPublic
        {
            // Null reads as an empty string for the public description.
            get
            {
                if (this.IsColumnNull(ColumnNames.DescriptionPublic))
                    return string.Empty;
                else
                    return base.GetstringAsString(ColumnNames.DescriptionPublic);
            }

            // A blank public description is saved as null rather than as empty text.
            set
            {
                if(string.Empty == value)
                    this.SetColumnNull(ColumnNames.DescriptionPublic);
                else
                    this.DescriptionPublic = base.SetstringAsString(ColumnNames.DescriptionPublic, value);
            }
        }

        /// <summary>
        /// Convenience method provided to deal with Columns in the Database that 
        /// allow for Nulls when your business rules do not
        /// 
        /// Maps to Track.DescriptionPrivate
        /// 
        /// </summary>
        public virtual string s_DescriptionPrivate
        {
            // Same null and empty mapping, for the private description.
            get
            {
                if (this.IsColumnNull(ColumnNames.DescriptionPrivate))
                    return string.Empty;
                else
                    return base.GetstringAsString(ColumnNames.DescriptionPrivate);
            }

            // An empty string stores null in DescriptionPrivate; other text goes through the
            // DescriptionPrivate property.
            set
            {
                if(string.Empty == value)
                    this.SetColumnNull(ColumnNames.DescriptionPrivate);
                else
                    this.DescriptionPrivate = base.SetstringAsString(ColumnNames.DescriptionPrivate, value);
            }
        }

        /// <summary>
        /// Convenience method provided to deal with Columns in the Database that 
        /// allow for Nulls when your business rules do not
        /// 
        /// Maps to Track.Weather
        /// 
        /// </summary>
        public virtual string s_Weather
        {
            // Returns an empty string when Weather is null.
            get
            {
                if (this.IsColumnNull(ColumnNames.Weather))
                    return string.Empty;
                else
                    return base.GetstringAsString(ColumnNames.Weather);
            }

            // Clearing Weather with an empty string stores null.
            set
            {
                if(string.Empty == value)
                    this.SetColumnNull(ColumnNames.Weather);
                else
                    this.Weather = base.SetstringAsString(ColumnNames.Weather, value);
            }
        }

        /// <summary>
        /// Convenience method provided to deal with Columns in the Database that 
        /// allow for Nulls when your business rules do not
        /// 
        /// Maps to Track.Wind
        /// 
        /// </summary>
        public virtual string s_Wind
        {
            // Returns an empty string when Wind is null.
            get
            {
                if (this.IsColumnNull(ColumnNames.Wind))
                    return string.Empty;
                else
                    return base.GetstringAsString(ColumnNames.Wind);
            }

            // An empty string stores null in Wind; other text goes through the Wind property.
            set
            {
                if(string.Empty == value)
                    this.SetColumnNull(ColumnNames.Wind);
                else
                    this.Wind = base.SetstringAsString(ColumnNames.Wind, value);
            }
        }

        /// <summary>
        /// Convenience method provided to deal with Columns in the Database that 
        /// allow for Nulls when your business rules do not
        /// 
        /// Maps to Track.Gpx
        /// 
        /// </summary>
        public virtual string s_Gpx
        {
            // Returns an empty string when Gpx is null, otherwise the stored text.
            get
            {
                if (this.IsColumnNull(ColumnNames.Gpx))
                    return string.Empty;
                else
                    return base.GetstringAsString(ColumnNames.Gpx);
            }

            // An empty string stores null in Gpx; other text is written through the Gpx property.
            set
            {
                if(string.Empty == value)
                    this.SetColumnNull(ColumnNames.Gpx);
                else
                    this.Gpx = base.SetstringAsString(ColumnNames.Gpx, value);
            }
        }
        #endregion
        
        #region String Properties
        
        /// <summary>
        /// Holds the names of the s_ string properties as constants, so code that looks up
        /// properties by name does not need literal text. Each value must stay equal to the name of
        /// the matching property.
        /// </summary>
        public class StringPropertyNames
        {
            public const string Id = "s_Id";
            public const string TripId = "s_TripId";
            public const string TrackName = "s_TrackName";
            public const string StartDate = "s_StartDate";
            public const string EndDate = "s_EndDate";
            public const string DescriptionPublic = "s_DescriptionPublic";
            public const string DescriptionPrivate = "s_DescriptionPrivate";
            public const string Weather = "s_Weather";
            public const string Wind = "s_Wind";
            public const string Gpx = "s_Gpx";
        }

        #endregion
        
        #region Where Clause
        /// <summary>
        /// Builds filter conditions for this entity. It keeps a reference to the entity so that
        /// every parameter it creates is registered on that entity's Query, and it caches one
        /// parameter per column for repeated use.
        /// </summary>
        public class WhereClause
        {
            public WhereClause(BusinessEntity entity)
            {
                this._entity = entity;
            }
            
            /// <summary>
            /// Created once per clause on its first read and then reused; it holds no state other
            /// than its clause.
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
            /// Unlike the cached properties on WhereClause, every getter here makes a new
            /// WhereParameter and registers it. Reading TearOff.StartDate twice therefore adds two
            /// separate StartDate conditions, which lets one column carry, for example, both a
            /// lower and an upper bound.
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
                        WhereParameter  where = new WhereParameter(ColumnNames.Id, Parameters.Id);
                        // Registration happens inside the getter, so simply reading this property
                        // changes the query. The nested class can reach the private _entity
                        // because C# lets nested types access private members of their enclosing
                        // type.
                        this._clause._entity.Query.AddWhereParameter(where);
                        return where;
                    }
                }

                public WhereParameter TripId
                {
                    get
                    {
                        WhereParameter  where = new WhereParameter(ColumnNames.TripId, Parameters.TripId);
                        this._clause._entity.Query.AddWhereParameter(where);
                        return where;
                    }
                }

                public WhereParameter TrackName
                {
                    get
                    {
                        WhereParameter  where = new WhereParameter(ColumnNames.TrackName, Parameters.TrackName);
                        this._clause._entity.Query.AddWhereParameter(where);
                        return where;
                    }
                }

                public WhereParameter StartDate
                {
                    get
                    {
                        WhereParameter  where = new WhereParameter(ColumnNames.StartDate, Parameters.StartDate);
                        this._clause._entity.Query.AddWhereParameter(where);
                        return where;
                    }
                }

                public WhereParameter EndDate
                {
                    get
                    {
                        WhereParameter  where = new WhereParameter(ColumnNames.EndDate, Parameters.EndDate);
                        this._clause._entity.Query.AddWhereParameter(where);
                        return where;
                    }
                }

                public WhereParameter DescriptionPublic
                {
                    get
                    {
                        WhereParameter  where = new WhereParameter(ColumnNames.DescriptionPublic, Parameters.DescriptionPublic);
                        this._clause._entity.Query.AddWhereParameter(where);
                        return where;
                    }
                }

                public WhereParameter DescriptionPrivate
                {
                    get
                    {
                        WhereParameter  where = new WhereParameter(ColumnNames.DescriptionPrivate, Parameters.DescriptionPrivate);
                        this._clause._entity.Query.AddWhereParameter(where);
                        return where;
                    }
                }

                public WhereParameter Weather
                {
                    get
                    {
                        WhereParameter  where = new WhereParameter(ColumnNames.Weather, Parameters.Weather);
                        this._clause._entity.Query.AddWhereParameter(where);
                        return where;
                    }
                }

                public WhereParameter Wind
                {
                    get
                    {
                        WhereParameter  where = new WhereParameter(ColumnNames.Wind, Parameters.Wind);
                        this._clause._entity.Query.AddWhereParameter(where);
                        return where;
                    }
                }

                public WhereParameter Gpx
                {
                    get
                    {
                        WhereParameter  where = new WhereParameter(ColumnNames.Gpx, Parameters.Gpx);
                        this._clause._entity.Query.AddWhereParameter(where);
                        return where;
                    }
                }

                private WhereClause _clause;
            }
            #endregion

            /// <summary>
            /// Returns one cached Id condition. The first read registers it through the tear-off;
            /// later reads return the same object and add nothing, so setting its value twice
            /// updates a single condition.
            /// </summary>
            public WhereParameter Id
            {
                get
                {
                    // This null check is what stops repeated reads from adding duplicate
                    // conditions.
                    if(_Id_W == null)
                    {
                        _Id_W = TearOff.Id;
                    }
                    return _Id_W;
                }
            }

            public WhereParameter TripId
            {
                get
                {
                    if(_TripId_W == null)
                    {
                        _TripId_W = TearOff.TripId;
                    }
                    return _TripId_W;
                }
            }

            public WhereParameter TrackName
            {
                get
                {
                    if(_TrackName_W == null)
                    {
                        _TrackName_W = TearOff.TrackName;
                    }
                    return _TrackName_W;
                }
            }

            public WhereParameter StartDate
            {
                get
                {
                    if(_StartDate_W == null)
                    {
                        _StartDate_W = TearOff.StartDate;
                    }
                    return _StartDate_W;
                }
            }

            public WhereParameter EndDate
            {
                get
                {
                    if(_EndDate_W == null)
                    {
                        _EndDate_W = TearOff.EndDate;
                    }
                    return _EndDate_W;
                }
            }

            public WhereParameter DescriptionPublic
            {
                get
                {
                    if(_DescriptionPublic_W == null)
                    {
                        _DescriptionPublic_W = TearOff.DescriptionPublic;
                    }
                    return _DescriptionPublic_W;
                }
            }

            public WhereParameter DescriptionPrivate
            {
                get
                {
                    if(_DescriptionPrivate_W == null)
                    {
                        _DescriptionPrivate_W = TearOff.DescriptionPrivate;
                    }
                    return _DescriptionPrivate_W;
                }
            }

            public WhereParameter Weather
            {
                get
                {
                    if(_Weather_W == null)
                    {
                        _Weather_W = TearOff.Weather;
                    }
                    return _Weather_W;
                }
            }

            public WhereParameter Wind
            {
                get
                {
                    if(_Wind_W == null)
                    {
                        _Wind_W = TearOff.Wind;
                    }
                    return _Wind_W;
                }
            }

            public WhereParameter Gpx
            {
                get
                {
                    if(_Gpx_W == null)
                    {
                        _Gpx_W = TearOff.Gpx;
                    }
                    return _Gpx_W;
                }
            }

            /// <summary>
            /// Caches of the conditions already registered, one per column. A null field means no
            /// condition has been made for that column since creation or the last reset.
            /// </summary>
            private WhereParameter _Id_W = null;
            private WhereParameter _TripId_W = null;
            private WhereParameter _TrackName_W = null;
            private WhereParameter _StartDate_W = null;
            private WhereParameter _EndDate_W = null;
            private WhereParameter _DescriptionPublic_W = null;
            private WhereParameter _DescriptionPrivate_W = null;
            private WhereParameter _Weather_W = null;
            private WhereParameter _Wind_W = null;
            private WhereParameter _Gpx_W = null;

            /// <summary>
            /// Clears all ten cached conditions and then the Query's where parameters, so both
            /// sides are emptied together.
            /// </summary>
            public void WhereClauseReset()
            {
                _Id_W = null;
                _TripId_W = null;
                _TrackName_W = null;
                _StartDate_W = null;
                _EndDate_W = null;
                _DescriptionPublic_W = null;
                _DescriptionPrivate_W = null;
                _Weather_W = null;
                _Wind_W = null;
                _Gpx_W = null;
                // Both steps are needed together. Nulling only the fields would leave earlier
                // conditions on the query, and flushing only the query would leave the cached
                // properties returning parameters created before the flush instead of registering
                // new ones.
                _entity.Query.FlushWhereParameters();
            }

            /// <summary>
            /// The entity whose Query receives every parameter that this clause and its tear-off
            /// create.
            /// </summary>
            private BusinessEntity _entity;
            /// <summary>
            /// Built on the first TearOff read and kept for the life of the clause.
            /// WhereClauseReset leaves it in place because it caches nothing.
            /// </summary>
            private TearOffWhereParameter _tearOff;
        }

        /// <summary>
        /// Creates the WhereClause on first read and reuses it until FlushData sets the field back
        /// to null.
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

        /// <summary>
        /// Null until Where is read, and null again after FlushData.
        /// </summary>
        private WhereClause _whereClause = null;
        #endregion
        
        #region Aggregate Clause
        /// <summary>
        /// Mirrors WhereClause for aggregates: it has the same entity reference, the same lazily
        /// built tear-off and the same one-per-column cache. Its parameters go to the Query through
        /// AddAggregateParameter instead.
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
            /// Each getter makes and registers a new AggregateParameter on every read, so reading
            /// the same column twice here adds two aggregates for that column.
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
                        // Pairs the Id column name with a fresh @Id parameter for this aggregate.
                        AggregateParameter  aggregate = new AggregateParameter(ColumnNames.Id, Parameters.Id);
                        // As with the where tear-off, registration happens when the property is
                        // read.
                        this._clause._entity.Query.AddAggregateParameter(aggregate);
                        return aggregate;
                    }
                }

                public AggregateParameter TripId
                {
                    get
                    {
                        AggregateParameter  aggregate = new AggregateParameter(ColumnNames.TripId, Parameters.TripId);
                        this._clause._entity.Query.AddAggregateParameter(aggregate);
                        return aggregate;
                    }
                }

                public AggregateParameter TrackName
                {
                    get
                    {
                        AggregateParameter  aggregate = new AggregateParameter(ColumnNames.TrackName, Parameters.TrackName);
                        this._clause._entity.Query.AddAggregateParameter(aggregate);
                        return aggregate;
                    }
                }

                public AggregateParameter StartDate
                {
                    get
                    {
                        AggregateParameter  aggregate = new AggregateParameter(ColumnNames.StartDate, Parameters.StartDate);
                        this._clause._entity.Query.AddAggregateParameter(aggregate);
                        return aggregate;
                    }
                }

                public AggregateParameter EndDate
                {
                    get
                    {
                        AggregateParameter  aggregate = new AggregateParameter(ColumnNames.EndDate, Parameters.EndDate);
                        this._clause._entity.Query.AddAggregateParameter(aggregate);
                        return aggregate;
                    }
                }

                public AggregateParameter DescriptionPublic
                {
                    get
                    {
                        AggregateParameter  aggregate = new AggregateParameter(ColumnNames.DescriptionPublic, Parameters.DescriptionPublic);
                        this._clause._entity.Query.AddAggregateParameter(aggregate);
                        return aggregate;
                    }
                }

                public AggregateParameter DescriptionPrivate
                {
                    get
                    {
                        AggregateParameter  aggregate = new AggregateParameter(ColumnNames.DescriptionPrivate, Parameters.DescriptionPrivate);
                        this._clause._entity.Query.AddAggregateParameter(aggregate);
                        return aggregate;
                    }
                }

                public AggregateParameter Weather
                {
                    get
                    {
                        AggregateParameter  aggregate = new AggregateParameter(ColumnNames.Weather, Parameters.Weather);
                        this._clause._entity.Query.AddAggregateParameter(aggregate);
                        return aggregate;
                    }
                }

                public AggregateParameter Wind
                {
                    get
                    {
                        AggregateParameter  aggregate = new AggregateParameter(ColumnNames.Wind, Parameters.Wind);
                        this._clause._entity.Query.AddAggregateParameter(aggregate);
                        return aggregate;
                    }
                }

                public AggregateParameter Gpx
                {
                    get
                    {
                        AggregateParameter  aggregate = new AggregateParameter(ColumnNames.Gpx, Parameters.Gpx);
                        this._clause._entity.Query.AddAggregateParameter(aggregate);
                        return aggregate;
                    }
                }

                private AggregateClause _clause;
            }
            #endregion

            /// <summary>
            /// Cached aggregate for Id. The first read registers it, and later reads return the
            /// same object. These fields keep the _W suffix that the where clause also uses.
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

            public AggregateParameter TripId
            {
                get
                {
                    if(_TripId_W == null)
                    {
                        _TripId_W = TearOff.TripId;
                    }
                    return _TripId_W;
                }
            }

            public AggregateParameter TrackName
            {
                get
                {
                    if(_TrackName_W == null)
                    {
                        _TrackName_W = TearOff.TrackName;
                    }
                    return _TrackName_W;
                }
            }

            public AggregateParameter StartDate
            {
                get
                {
                    if(_StartDate_W == null)
                    {
                        _StartDate_W = TearOff.StartDate;
                    }
                    return _StartDate_W;
                }
            }

            public AggregateParameter EndDate
            {
                get
                {
                    if(_EndDate_W == null)
                    {
                        _EndDate_W = TearOff.EndDate;
                    }
                    return _EndDate_W;
                }
            }

            public AggregateParameter DescriptionPublic
            {
                get
                {
                    if(_DescriptionPublic_W == null)
                    {
                        _DescriptionPublic_W = TearOff.DescriptionPublic;
                    }
                    return _DescriptionPublic_W;
                }
            }

            public AggregateParameter DescriptionPrivate
            {
                get
                {
                    if(_DescriptionPrivate_W == null)
                    {
                        _DescriptionPrivate_W = TearOff.DescriptionPrivate;
                    }
                    return _DescriptionPrivate_W;
                }
            }

            public AggregateParameter Weather
            {
                get
                {
                    if(_Weather_W == null)
                    {
                        _Weather_W = TearOff.Weather;
                    }
                    return _Weather_W;
                }
            }

            public AggregateParameter Wind
            {
                get
                {
                    if(_Wind_W == null)
                    {
                        _Wind_W = TearOff.Wind;
                    }
                    return _Wind_W;
                }
            }

            public AggregateParameter Gpx
            {
                get
                {
                    if(_Gpx_W == null)
                    {
                        _Gpx_W = TearOff.Gpx;
                    }
                    return _Gpx_W;
                }
            }

            /// <summary>
            /// One cached aggregate per column, null until its first read or after
            /// AggregateClauseReset.
            /// </summary>
            private AggregateParameter _Id_W = null;
            private AggregateParameter _TripId_W = null;
            private AggregateParameter _TrackName_W = null;
            private AggregateParameter _StartDate_W = null;
            private AggregateParameter _EndDate_W = null;
            private AggregateParameter _DescriptionPublic_W = null;
            private AggregateParameter _DescriptionPrivate_W = null;
            private AggregateParameter _Weather_W = null;
            private AggregateParameter _Wind_W = null;
            private AggregateParameter _Gpx_W = null;

            /// <summary>
            /// Clears the ten cached aggregates and then the Query's aggregate parameters.
            /// </summary>
            public void AggregateClauseReset()
            {
                _Id_W = null;
                _TripId_W = null;
                _TrackName_W = null;
                _StartDate_W = null;
                _EndDate_W = null;
                _DescriptionPublic_W = null;
                _DescriptionPrivate_W = null;
                _Weather_W = null;
                _Wind_W = null;
                _Gpx_W = null;
                // Runs after the fields are nulled, so the next read of any aggregate property
                // registers a new parameter on the cleared query.
                _entity.Query.FlushAggregateParameters();
            }

            private BusinessEntity _entity;
            /// <summary>
            /// Created on first TearOff read; the reset does not touch it, since it holds only its
            /// clause.
            /// </summary>
            private TearOffAggregateParameter _tearOff;
        }

        /// <summary>
        /// Built on first read and reused until FlushData nulls the field.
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

        /// <summary>
        /// Null until Aggregate is read, and null again after FlushData.
        /// </summary>
        private AggregateClause _aggregateClause = null;
        #endregion	
        
        /// <summary>
        /// Returns a stored-procedure command for proc_TrackInsert with all ten column parameters;
        /// no connection is set here.
        /// </summary>
        protected override IDbCommand GetInsertCommand()
        {
            OleDbCommand cmd = new OleDbCommand();
            // StoredProcedure makes the command text a procedure name rather than a SQL statement.
            cmd.CommandType = CommandType.StoredProcedure;
            // Uses the same bracket-and-prefix naming as the loads; for example, a prefix of dbo.
            // gives [dbo.proc_TrackInsert].
            cmd.CommandText = "[" + this.SchemaStoredProcedure + "proc_TrackInsert]";
            // Insert and update share one parameter builder, so both send the same ten values in
            // the same order.
            this.CreateParameters(cmd);
            return cmd;
        }

        /// <summary>
        /// Update uses exactly the same parameter list and order as insert and differs only in the
        /// procedure name.
        /// </summary>
        protected override IDbCommand GetUpdateCommand()
        {
            OleDbCommand cmd = new OleDbCommand();
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "[" + this.SchemaStoredProcedure + "proc_TrackUpdate]";
            this.CreateParameters(cmd);
            return cmd;
        }

        protected override IDbCommand GetDeleteCommand()
        {
            OleDbCommand cmd = new OleDbCommand();
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "[" + this.SchemaStoredProcedure + "proc_TrackDelete]";
            OleDbParameter p;
            p = cmd.Parameters.Add(Parameters.Id);
            p.SourceColumn = ColumnNames.Id;
            // The key is taken from the row's present value, the same version the insert and
            // update parameters use.
            p.SourceVersion = DataRowVersion.Current;

            return cmd;
        }

        /// <summary>
        /// Adds the ten parameters in a fixed order. OleDb stored-procedure parameters are matched
        /// by position rather than by name, so this order must follow the procedure's parameter
        /// order: Id, TripId, TrackName, StartDate, EndDate, DescriptionPublic, DescriptionPrivate,
        /// Weather, Wind, Gpx.
        /// </summary>
        private IDbCommand CreateParameters(OleDbCommand cmd)
        {
            OleDbParameter p;
            p = cmd.Parameters.Add(Parameters.Id);
            // SourceColumn ties the parameter to the row column of that name, so during a save
            // each row's value is copied in from that column.
            p.SourceColumn = ColumnNames.Id;
            // DataRowVersion.Current takes the row's present value rather than its original one.
            p.SourceVersion = DataRowVersion.Current;
            p = cmd.Parameters.Add(Parameters.TripId);
            p.SourceColumn = ColumnNames.TripId;
            p.SourceVersion = DataRowVersion.Current;
            p = cmd.Parameters.Add(Parameters.TrackName);
            p.SourceColumn = ColumnNames.TrackName;
            p.SourceVersion = DataRowVersion.Current;
            p = cmd.Parameters.Add(Parameters.StartDate);
            p.SourceColumn = ColumnNames.StartDate;
            p.SourceVersion = DataRowVersion.Current;
            p = cmd.Parameters.Add(Parameters.EndDate);
            p.SourceColumn = ColumnNames.EndDate;
            p.SourceVersion = DataRowVersion.Current;
            p = cmd.Parameters.Add(Parameters.DescriptionPublic);
            p.SourceColumn = ColumnNames.DescriptionPublic;
            p.SourceVersion = DataRowVersion.Current;
            p = cmd.Parameters.Add(Parameters.DescriptionPrivate);
            p.SourceColumn = ColumnNames.DescriptionPrivate;
            p.SourceVersion = DataRowVersion.Current;
            p = cmd.Parameters.Add(Parameters.Weather);
            p.SourceColumn = ColumnNames.Weather;
            p.SourceVersion = DataRowVersion.Current;
            p = cmd.Parameters.Add(Parameters.Wind);
            p.SourceColumn = ColumnNames.Wind;
            p.SourceVersion = DataRowVersion.Current;
            // Gpx is added last and so must be the final parameter of both procedures.
            p = cmd.Parameters.Add(Parameters.Gpx);
            p.SourceColumn = ColumnNames.Gpx;
            p.SourceVersion = DataRowVersion.Current;

            // Returns the same command it was given, now filled.
            return cmd;
        }

        /// <summary>
        /// Column name constants used by every property, parameter and command above; each one has
        /// the same text as its property name.
        /// </summary>
        public class ColumnNames
        {
            public const string Id = "Id";
            public const string TripId = "TripId";
            public const string TrackName = "TrackName";
            public const string StartDate = "StartDate";
            public const string EndDate = "EndDate";
            public const string DescriptionPublic = "DescriptionPublic";
            public const string DescriptionPrivate = "DescriptionPrivate";
            public const string Weather = "Weather";
            public const string Wind = "Wind";
            public const string Gpx = "Gpx";

            /// <summary>
            /// Maps a column name to its property name through a static Hashtable built on the
            /// first call. The lookup is case-sensitive. An unknown name gives null, because a
            /// missing Hashtable key reads as null; a null argument makes the Hashtable throw
            /// ArgumentNullException.
            /// </summary>
            static public string ToPropertyName(string columnName)
            {
                // The table is filled once and then shared by every later call. Its keys are the
                // ColumnNames constants, because inside this class Id, TripId and the other bare
                // names refer to them.
                if(ht == null)
                {
                    ht = new System.Collections.Hashtable();
                    ht[Id] = _Track.PropertyNames.Id;
                    ht[TripId] = _Track.PropertyNames.TripId;
                    ht[TrackName] = _Track.PropertyNames.TrackName;
                    ht[StartDate] = _Track.PropertyNames.StartDate;
                    ht[EndDate] = _Track.PropertyNames.EndDate;
                    ht[DescriptionPublic] = _Track.PropertyNames.DescriptionPublic;
                    ht[DescriptionPrivate] = _Track.PropertyNames.DescriptionPrivate;
                    ht[Weather] = _Track.PropertyNames.Weather;
                    ht[Wind] = _Track.PropertyNames.Wind;
                    ht[Gpx] = _Track.PropertyNames.Gpx;
                }
                // For example, Weather returns Weather, while weather returns null.
                return ht[columnName] as string;
            }

            /// <summary>
            /// Belongs to ColumnNames only; PropertyNames keeps its own table for the reverse
            /// direction.
            /// </summary>
            static private System.Collections.Hashtable ht = null; 
        }

        /// <summary>
        /// Property name constants, the reverse side of ColumnNames. Every pair has identical text,
        /// so both maps return their input unchanged for known names.
        /// </summary>
        public class PropertyNames
        {
            public const string Id = "Id";
            public const string TripId = "TripId";
            public const string TrackName = "TrackName";
            public const string StartDate = "StartDate";
            public const string EndDate = "EndDate";
            public const string DescriptionPublic = "DescriptionPublic";
            public const string DescriptionPrivate = "DescriptionPrivate";
            public const string Weather = "Weather";
            public const string Wind = "Wind";
            public const string Gpx = "Gpx";

            /// <summary>
            /// Same lazily built, case-sensitive lookup as ToPropertyName, in the reverse
            /// direction; an unknown property name gives null.
            /// </summary>
            static public string ToColumnName(string propertyName)
            {
                if(ht == null)
                {
                    // Inside PropertyNames the bare names refer to its own constants, so those are
                    // the keys and the ColumnNames constants are the values.
                    ht = new System.Collections.Hashtable();
                    ht[Id] = _Track.ColumnNames.Id;
                    ht[TripId] = _Track.ColumnNames.TripId;
                    ht[TrackName] = _Track.ColumnNames.TrackName;
                    ht[StartDate] = _Track.ColumnNames.StartDate;
                    ht[EndDate] = _Track.ColumnNames.EndDate;
                    ht[DescriptionPublic] = _Track.ColumnNames.DescriptionPublic;
                    ht[DescriptionPrivate] = _Track.ColumnNames.DescriptionPrivate;
                    ht[Weather] = _Track.ColumnNames.Weather;
                    ht[Wind] = _Track.ColumnNames.Wind;
                    ht[Gpx] = _Track.ColumnNames.Gpx;
                }
                // The as string cast turns a missing key into null rather than throwing.
                return ht[propertyName] as string;
            }

            /// <summary>
            /// A separate static table from the one in ColumnNames, built on the first ToColumnName
            /// call.
            /// </summary>
            static private System.Collections.Hashtable ht = null; 
        }
    }
}
