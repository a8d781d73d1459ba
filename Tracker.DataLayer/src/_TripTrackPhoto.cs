/*
 * Maps one row of the TripTrackPhoto table onto an OleDbEntity from the dOOdads library. Typed
 * properties read and write named columns of the loaded data, and their string twins turn an empty
 * string into a database null. Loading goes through stored procedures whose bracketed names are
 * built from SchemaStoredProcedure. Inserts, updates and deletes are supplied as OleDbCommand
 * objects whose parameters are bound to columns, so a data adapter can fill them from each row.
 * Where and Aggregate expose lazily created clause objects that register parameters on the
 * entity's Query, and FlushData drops both so that later use starts with fresh clause objects.
 */
namespace Tracker.DataLayer
{
	#region Using Directives

	using System;
	using System.Data;
	using System.Data.OleDb;
	using System.Collections;
	using System.Collections.Specialized;
	using MyGeneration.dOOdads;

	#endregion

	/// <summary>
	/// You should not use this class directly. Extend or aggregate using the TripTrackPhoto class.
	/// </summary>
	public abstract class _TripTrackPhoto : OleDbEntity
	{
		#region Constructor

		/// <summary>
		/// Sets both the source that queries read from and the mapping name to TripTrackPhoto;
		/// every procedure name below also carries that table name, so a rename must touch all of
		/// them.
		/// </summary>
		public _TripTrackPhoto()
		{
			this.QuerySource = "TripTrackPhoto";
			this.MappingName = "TripTrackPhoto";
		}



		#endregion

		#region Overrides

		/// <summary>
		/// Adds nothing to the base behaviour; any new-row defaults would belong after the base
		/// call, once the row exists.
		/// </summary>
		public override void AddNew()
		{
			base.AddNew();

		}
		
		/// <summary>
		/// Reports Id as the auto key column; it must stay the same name as ColumnNames.Id and the
		/// key that LoadByPrimaryKey and the delete command use.
		/// </summary>
		public override string GetAutoKeyColumn()
		{
			return "Id";
		}

		public override void FlushData()
		{
			// Clearing the cached clause objects before the base flush means the next read of
			// Where or Aggregate builds a new clause, rather than handing back parameter objects
			// cached from before the flush.
			this._whereClause = null;
			this._aggregateClause = null;
			base.FlushData();
		}
		#endregion

		#region LoadAll

		public bool LoadAll()
		{
			// The procedure is called with no arguments, so the parameter dictionary is left null
			// rather than filled.
			ListDictionary parameters = null;

			// The name is SchemaStoredProcedure followed by the procedure name, wrapped in square
			// brackets; with a prefix of "app." the text becomes [app.proc_TripTrackPhotoLoadAll].
			// The bool from LoadFromSql is returned unchanged.
			return base.LoadFromSql("[" + this.SchemaStoredProcedure + "proc_TripTrackPhotoLoadAll]", parameters);
		}
		#endregion

		#region LoadByPrimaryKey

		/// <summary>
		/// Virtual so a subclass can replace the lookup. The dictionary key is an OleDbParameter
		/// from Parameters.Id, and the value is the integer to bind to it.
		/// </summary>
		public virtual bool LoadByPrimaryKey(int Id)
		{
			ListDictionary parameters = new ListDictionary();
			// Parameters.Id builds a new parameter on every read, so this key is not shared with
			// any command built elsewhere.
			parameters.Add(_TripTrackPhoto.Parameters.Id, Id);

			return base.LoadFromSql("[" + this.SchemaStoredProcedure + "proc_TripTrackPhotoLoadByPrimaryKey]", parameters);
		}
		#endregion

		#region Properties

		/// <summary>
		/// Each typed property reads and writes the column named by a string literal equal to its
		/// ColumnNames constant; renaming a column means editing both the literal here and the
		/// constant. Id is the column GetAutoKeyColumn reports.
		/// </summary>
		public virtual int Id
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
		/// <summary>
		/// An int cannot express a database null, so code that must see or set null for this column
		/// goes through s_TripId, which reports null as an empty string.
		/// </summary>
		public virtual int TripId
		{
			get
			{
				return base.Getint("TripId");
			}

			set
			{
				base.Setint("TripId", value);
			}

		}
		public virtual int TrackId
		{
			get
			{
				return base.Getint("TrackId");
			}

			set
			{
				base.Setint("TrackId", value);
			}

		}
		/// <summary>
		/// String columns go through Getstring and Setstring; the insert and update parameter for
		/// this column is declared as VarWChar with size 250.
		/// </summary>
		public virtual string PhotoPath1
		{
			get
			{
				return base.Getstring("PhotoPath1");
			}

			set
			{
				base.Setstring("PhotoPath1", value);
			}

		}
		public virtual string PhotoPath2
		{
			get
			{
				return base.Getstring("PhotoPath2");
			}

			set
			{
				base.Setstring("PhotoPath2", value);
			}

		}
		public virtual string PhotoFilename
		{
			get
			{
				return base.Getstring("PhotoFilename");
			}

			set
			{
				base.Setstring("PhotoFilename", value);
			}

		}
		/// <summary>
		/// Doubles pass through Getdouble and Setdouble; Latitude below works the same way, and
		/// both are bound with OleDbType.Double in Parameters.
		/// </summary>
		public virtual double Longitude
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
		public virtual double Latitude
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
		/// <summary>
		/// DateTime column; its parameter is declared as OleDbType.Date, and the string twin s_Time
		/// converts through GetDateTimeAsString and SetDateTimeAsString.
		/// </summary>
		public virtual DateTime Time
		{
			get
			{
				return base.GetDateTime("Time");
			}

			set
			{
				base.SetDateTime("Time", value);
			}

		}
		/// <summary>
		/// Elevation is an int, so the property cannot hold fractional values even though Longitude
		/// and Latitude are doubles.
		/// </summary>
		public virtual int Elevation
		{
			get
			{
				return base.Getint("Elevation");
			}

			set
			{
				base.Setint("Elevation", value);
			}

		}
		public virtual string VideoFilename
		{
			get
			{
				return base.Getstring("VideoFilename");
			}

			set
			{
				base.Setstring("VideoFilename", value);
			}

		}
		/// <summary>
		/// Width and Height are separate int columns; Portrait is a stored flag of its own and is
		/// not computed from them anywhere in this class.
		/// </summary>
		public virtual int Width
		{
			get
			{
				return base.Getint("Width");
			}

			set
			{
				base.Setint("Width", value);
			}

		}
		/// <summary>
		/// Boolean column; like Public further down, it is bound with OleDbType.Boolean.
		/// </summary>
		public virtual bool Portrait
		{
			get
			{
				return base.Getbool("Portrait");
			}

			set
			{
				base.Setbool("Portrait", value);
			}

		}
		public virtual int Height
		{
			get
			{
				return base.Getint("Height");
			}

			set
			{
				base.Setint("Height", value);
			}

		}
		/// <summary>
		/// Kept apart from UserCommentText; both are bound as LongVarWChar with size 0, unlike the
		/// 250-size VarWChar used for paths and file names.
		/// </summary>
		public virtual string UserCommentHtml
		{
			get
			{
				return base.Getstring("UserCommentHtml");
			}

			set
			{
				base.Setstring("UserCommentHtml", value);
			}

		}
		public virtual string UserCommentText
		{
			get
			{
				return base.Getstring("UserCommentText");
			}

			set
			{
				base.Setstring("UserCommentText", value);
			}

		}
		public virtual int Heading
		{
			get
			{
				return base.Getint("Heading");
			}

			set
			{
				base.Setint("Heading", value);
			}

		}
		/// <summary>
		/// C# is case-sensitive, so Public is a legal property name; the same name appears as a
		/// column, a where parameter and an aggregate parameter.
		/// </summary>
		public virtual bool Public
		{
			get
			{
				return base.Getbool("Public");
			}

			set
			{
				base.Setbool("Public", value);
			}

		}
		#endregion

		
		#region String Properties

		/// <summary>
		/// String twins map between text and the typed column. A null column reads as an empty
		/// string, and assigning exactly string.Empty stores a database null. Any other value, null
		/// included, goes to SetintAsString, and the typed result is written through the virtual Id
		/// property, so a subclass override of Id also sees it.
		/// </summary>
		public virtual string s_Id
		{
			get
			{
				return this.IsColumnNull(ColumnNames.Id) ? string.Empty : base.GetintAsString(ColumnNames.Id);
			}
			
			set
			{
				// The test compares against string.Empty only; whitespace such as " " is not
				// treated as empty and is handed to the conversion.
				if(string.Empty == value)
					this.SetColumnNull(ColumnNames.Id);
				else
					this.Id = base.SetintAsString(ColumnNames.Id, value);
			}
		}
		
		public virtual string s_TripId
		{
			get
			{
				return this.IsColumnNull(ColumnNames.TripId) ? string.Empty : base.GetintAsString(ColumnNames.TripId);
			}
			
			set
			{
				if(string.Empty == value)
					this.SetColumnNull(ColumnNames.TripId);
				else
					this.TripId = base.SetintAsString(ColumnNames.TripId, value);
			}
		}
		
		public virtual string s_TrackId
		{
			get
			{
				return this.IsColumnNull(ColumnNames.TrackId) ? string.Empty : base.GetintAsString(ColumnNames.TrackId);
			}
			
			set
			{
				if(string.Empty == value)
					this.SetColumnNull(ColumnNames.TrackId);
				else
					this.TrackId = base.SetintAsString(ColumnNames.TrackId, value);
			}
		}
		
		/// <summary>
		/// For string columns the twin differs from the typed property only on empty text:
		/// assigning "" here stores a null column, whereas PhotoPath1 passes "" to Setstring like
		/// any other value.
		/// </summary>
		public virtual string s_PhotoPath1
		{
			get
			{
				return this.IsColumnNull(ColumnNames.PhotoPath1) ? string.Empty : base.GetstringAsString(ColumnNames.PhotoPath1);
			}
			
			set
			{
				if(string.Empty == value)
					this.SetColumnNull(ColumnNames.PhotoPath1);
				else
					this.PhotoPath1 = base.SetstringAsString(ColumnNames.PhotoPath1, value);
			}
		}
		
		public virtual string s_PhotoPath2
		{
			get
			{
				return this.IsColumnNull(ColumnNames.PhotoPath2) ? string.Empty : base.GetstringAsString(ColumnNames.PhotoPath2);
			}
			
			set
			{
				if(string.Empty == value)
					this.SetColumnNull(ColumnNames.PhotoPath2);
				else
					this.PhotoPath2 = base.SetstringAsString(ColumnNames.PhotoPath2, value);
			}
		}
		
		public virtual string s_PhotoFilename
		{
			get
			{
				return this.IsColumnNull(ColumnNames.PhotoFilename) ? string.Empty : base.GetstringAsString(ColumnNames.PhotoFilename);
			}
			
			set
			{
				if(string.Empty == value)
					this.SetColumnNull(ColumnNames.PhotoFilename);
				else
					this.PhotoFilename = base.SetstringAsString(ColumnNames.PhotoFilename, value);
			}
		}
		
		/// <summary>
		/// Trace: setting "" nulls the Longitude column, and the getter then returns "" without
		/// calling GetdoubleAsString; any other text is converted by SetdoubleAsString and stored
		/// through Longitude.
		/// </summary>
		public virtual string s_Longitude
		{
			get
			{
				return this.IsColumnNull(ColumnNames.Longitude) ? string.Empty : base.GetdoubleAsString(ColumnNames.Longitude);
			}
			
			set
			{
				if(string.Empty == value)
					this.SetColumnNull(ColumnNames.Longitude);
				else
					this.Longitude = base.SetdoubleAsString(ColumnNames.Longitude, value);
			}
		}
		
		public virtual string s_Latitude
		{
			get
			{
				return this.IsColumnNull(ColumnNames.Latitude) ? string.Empty : base.GetdoubleAsString(ColumnNames.Latitude);
			}
			
			set
			{
				if(string.Empty == value)
					this.SetColumnNull(ColumnNames.Latitude);
				else
					this.Latitude = base.SetdoubleAsString(ColumnNames.Latitude, value);
			}
		}
		
		/// <summary>
		/// Text for the Time column is parsed and formatted by the base class's DateTime helpers,
		/// so the accepted text format is set there, not here.
		/// </summary>
		public virtual string s_Time
		{
			get
			{
				return this.IsColumnNull(ColumnNames.Time) ? string.Empty : base.GetDateTimeAsString(ColumnNames.Time);
			}
			
			set
			{
				if(string.Empty == value)
					this.SetColumnNull(ColumnNames.Time);
				else
					this.Time = base.SetDateTimeAsString(ColumnNames.Time, value);
			}
		}
		
		/// <summary>
		/// Text such as "12.7" is handed to SetintAsString unchanged; how text that is not a whole
		/// number is handled is decided there.
		/// </summary>
		public virtual string s_Elevation
		{
			get
			{
				return this.IsColumnNull(ColumnNames.Elevation) ? string.Empty : base.GetintAsString(ColumnNames.Elevation);
			}
			
			set
			{
				if(string.Empty == value)
					this.SetColumnNull(ColumnNames.Elevation);
				else
					this.Elevation = base.SetintAsString(ColumnNames.Elevation, value);
			}
		}
		
		public virtual string s_VideoFilename
		{
			get
			{
				return this.IsColumnNull(ColumnNames.VideoFilename) ? string.Empty : base.Getstring(ColumnNames.VideoFilename);
			}
			
			set
			{
				if(string.Empty == value)
					this.SetColumnNull(ColumnNames.VideoFilename);
				else
					this.VideoFilename = base.SetstringAsString(ColumnNames.VideoFilename, value);
			}
		}
		
		public virtual string s_Width
		{
			get
			{
				return this.IsColumnNull(ColumnNames.Width) ? string.Empty : base.GetintAsString(ColumnNames.Width);
			}
			
			set
			{
				if(string.Empty == value)
					this.SetColumnNull(ColumnNames.Width);
				else
					this.Width = base.SetintAsString(ColumnNames.Width, value);
			}
		}
		
		/// <summary>
		/// A bool column has three text states here: empty for null, plus whatever GetboolAsString
		/// produces for true and false.
		/// </summary>
		public virtual string s_Portrait
		{
			get
			{
				return this.IsColumnNull(ColumnNames.Portrait) ? string.Empty : base.GetboolAsString(ColumnNames.Portrait);
			}
			
			set
			{
				if(string.Empty == value)
					this.SetColumnNull(ColumnNames.Portrait);
				else
					this.Portrait = base.SetboolAsString(ColumnNames.Portrait, value);
			}
		}
		
		public virtual string s_Height
		{
			get
			{
				return this.IsColumnNull(ColumnNames.Height) ? string.Empty : base.GetintAsString(ColumnNames.Height);
			}
			
			set
			{
				if(string.Empty == value)
					this.SetColumnNull(ColumnNames.Height);
				else
					this.Height = base.SetintAsString(ColumnNames.Height, value);
			}
		}
		
		public virtual string s_UserCommentHtml
		{
			get
			{
				return this.IsColumnNull(ColumnNames.UserCommentHtml) ? string.Empty : base.GetstringAsString(ColumnNames.UserCommentHtml);
			}
			
			set
			{
				if(string.Empty == value)
					this.SetColumnNull(ColumnNames.UserCommentHtml);
				else
					this.UserCommentHtml = base.SetstringAsString(ColumnNames.UserCommentHtml, value);
			}
		}
		
		public virtual string s_UserCommentText
		{
			get
			{
				return this.IsColumnNull(ColumnNames.UserCommentText) ? string.Empty : base.GetstringAsString(ColumnNames.UserCommentText);
			}
			
			set
			{
				if(string.Empty == value)
					this.SetColumnNull(ColumnNames.UserCommentText);
				else
					this.UserCommentText = base.SetstringAsString(ColumnNames.UserCommentText, value);
			}
		}
		
		public virtual string s_Heading
		{
			get
			{
				return this.IsColumnNull(ColumnNames.Heading) ? string.Empty : base.GetintAsString(ColumnNames.Heading);
			}
			
			set
			{
				if(string.Empty == value)
					this.SetColumnNull(ColumnNames.Heading);
				else
					this.Heading = base.SetintAsString(ColumnNames.Heading, value);
			}
		}
		
		/// <summary>
		/// Same pattern as s_Portrait for the Public column; the converted value is written through
		/// the virtual Public property.
		/// </summary>
		public virtual string s_Public
		{
			get
			{
				return this.IsColumnNull(ColumnNames.Public) ? string.Empty : base.GetboolAsString(ColumnNames.Public);
			}
			
			set
			{
				if(string.Empty == value)
					this.SetColumnNull(ColumnNames.Public);
				else
					this.Public = base.SetboolAsString(ColumnNames.Public, value);
			}
		}
		#endregion
		
		#region Where Clause
		/// <summary>
		/// Collects filter conditions for dynamic queries on this entity. Each column property
		/// hands out a WhereParameter that is already registered with the entity's Query, and
		/// caches it so repeated reads return the same condition.
		/// </summary>
		public class WhereClause
		{
			#region TearOff's
			/// <summary>
			/// Unlike the cached properties on WhereClause, every read of a TearOff property builds
			/// a new WhereParameter and registers it, so reading TearOff.Time twice adds two
			/// conditions on Time, such as a lower and an upper bound.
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
						// The condition pairs the column name with a fresh OleDbParameter from
						// Parameters, so each condition owns its own parameter object.
						WhereParameter where = new WhereParameter(ColumnNames.Id, Parameters.Id);
						// Registration happens inside the getter, so merely reading the property
						// adds the condition to the query.
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
			
				public WhereParameter TripId
				{
					get
					{
						WhereParameter where = new WhereParameter(ColumnNames.TripId, Parameters.TripId);
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
			
				public WhereParameter TrackId
				{
					get
					{
						WhereParameter where = new WhereParameter(ColumnNames.TrackId, Parameters.TrackId);
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
			
				public WhereParameter PhotoPath1
				{
					get
					{
						WhereParameter where = new WhereParameter(ColumnNames.PhotoPath1, Parameters.PhotoPath1);
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
			
				public WhereParameter PhotoPath2
				{
					get
					{
						WhereParameter where = new WhereParameter(ColumnNames.PhotoPath2, Parameters.PhotoPath2);
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
			
				public WhereParameter PhotoFilename
				{
					get
					{
						WhereParameter where = new WhereParameter(ColumnNames.PhotoFilename, Parameters.PhotoFilename);
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
			
				public WhereParameter Longitude
				{
					get
					{
						WhereParameter where = new WhereParameter(ColumnNames.Longitude, Parameters.Longitude);
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
			
				public WhereParameter Latitude
				{
					get
					{
						WhereParameter where = new WhereParameter(ColumnNames.Latitude, Parameters.Latitude);
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
			
				public WhereParameter Time
				{
					get
					{
						WhereParameter where = new WhereParameter(ColumnNames.Time, Parameters.Time);
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
			
				public WhereParameter Elevation
				{
					get
					{
						WhereParameter where = new WhereParameter(ColumnNames.Elevation, Parameters.Elevation);
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
			
				public WhereParameter VideoFilename
				{
					get
					{
						WhereParameter where = new WhereParameter(ColumnNames.VideoFilename, Parameters.VideoFilename);
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
			
				public WhereParameter Width
				{
					get
					{
						WhereParameter where = new WhereParameter(ColumnNames.Width, Parameters.Width);
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
			
				public WhereParameter Portrait
				{
					get
					{
						WhereParameter where = new WhereParameter(ColumnNames.Portrait, Parameters.Portrait);
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
			
				public WhereParameter Height
				{
					get
					{
						WhereParameter where = new WhereParameter(ColumnNames.Height, Parameters.Height);
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
			
				public WhereParameter UserCommentHtml
				{
					get
					{
						WhereParameter where = new WhereParameter(ColumnNames.UserCommentHtml, Parameters.UserCommentHtml);
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
			
				public WhereParameter UserCommentText
				{
					get
					{
						WhereParameter where = new WhereParameter(ColumnNames.UserCommentText, Parameters.UserCommentText);
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
			
				public WhereParameter Heading
				{
					get
					{
						WhereParameter where = new WhereParameter(ColumnNames.Heading, Parameters.Heading);
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
			
				public WhereParameter Public
				{
					get
					{
						WhereParameter where = new WhereParameter(ColumnNames.Public, Parameters.Public);
						this._clause._entity.Query.AddWhereParameter(where);
						return where;
					}
				}
			
				/// <summary>
				/// Back reference used to reach the owning clause's entity and its Query.
				/// </summary>
				private WhereClause _clause;
			}
			#endregion
		
			/// <summary>
			/// Takes the entity as a BusinessEntity so that registration goes through its Query;
			/// the Where property passes this.
			/// </summary>
			public WhereClause(BusinessEntity entity)
			{
				this._entity = entity;
			}
			
			/// <summary>
			/// Created on first use and reused; the object holds only its back reference, so one
			/// instance serves every call.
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
			/// The first read creates and registers the condition through TearOff and caches it in
			/// _Id_W; later reads return the cached object and register nothing, so Where.Id used
			/// twice still yields one condition.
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

			public WhereParameter TrackId
			{
				get 
				{ 
					if(_TrackId_W == null)
					{
						_TrackId_W = TearOff.TrackId;
					}
					return _TrackId_W; 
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

			/// <summary>
			/// Cached like Id; a second condition on Time has to come from TearOff.Time, which
			/// registers a new one on each read.
			/// </summary>
			public WhereParameter Time
			{
				get 
				{ 
					if(_Time_W == null)
					{
						_Time_W = TearOff.Time;
					}
					return _Time_W; 
				}
			}

			public WhereParameter Elevation
			{
				get 
				{ 
					if(_Elevation_W == null)
					{
						_Elevation_W = TearOff.Elevation;
					}
					return _Elevation_W; 
				}
			}

			public WhereParameter VideoFilename
			{
				get 
				{ 
					if(_VideoFilename_W == null)
					{
						_VideoFilename_W = TearOff.VideoFilename;
					}
					return _VideoFilename_W; 
				}
			}

			public WhereParameter Width
			{
				get 
				{ 
					if(_Width_W == null)
					{
						_Width_W = TearOff.Width;
					}
					return _Width_W; 
				}
			}

			public WhereParameter Portrait
			{
				get 
				{ 
					if(_Portrait_W == null)
					{
						_Portrait_W = TearOff.Portrait;
					}
					return _Portrait_W; 
				}
			}

			public WhereParameter Height
			{
				get 
				{ 
					if(_Height_W == null)
					{
						_Height_W = TearOff.Height;
					}
					return _Height_W; 
				}
			}

			public WhereParameter UserCommentHtml
			{
				get 
				{ 
					if(_UserCommentHtml_W == null)
					{
						_UserCommentHtml_W = TearOff.UserCommentHtml;
					}
					return _UserCommentHtml_W; 
				}
			}

			public WhereParameter UserCommentText
			{
				get 
				{ 
					if(_UserCommentText_W == null)
					{
						_UserCommentText_W = TearOff.UserCommentText;
					}
					return _UserCommentText_W; 
				}
			}

			public WhereParameter Heading
			{
				get 
				{ 
					if(_Heading_W == null)
					{
						_Heading_W = TearOff.Heading;
					}
					return _Heading_W; 
				}
			}

			public WhereParameter Public
			{
				get 
				{ 
					if(_Public_W == null)
					{
						_Public_W = TearOff.Public;
					}
					return _Public_W; 
				}
			}

			
			#endregion

			/// <summary>
			/// Both halves are needed: clearing only the caches would leave old conditions in the
			/// Query, and flushing only the Query would let the next read return a cached parameter
			/// that is no longer in the query.
			/// </summary>
			public void WhereClauseReset()
			{
			
				#region Where Parameter Reset
				this._Id_W = null;
				this._TripId_W = null;
				this._TrackId_W = null;
				this._PhotoPath1_W = null;
				this._PhotoPath2_W = null;
				this._PhotoFilename_W = null;
				this._Longitude_W = null;
				this._Latitude_W = null;
				this._Time_W = null;
				this._Elevation_W = null;
				this._VideoFilename_W = null;
				this._Width_W = null;
				this._Portrait_W = null;
				this._Height_W = null;
				this._UserCommentHtml_W = null;
				this._UserCommentText_W = null;
				this._Heading_W = null;
				this._Public_W = null;
				#endregion

				// Empties the where parameter list held by the entity's Query, matching the caches
				// cleared above.
				this._entity.Query.FlushWhereParameters();
			}

			/// <summary>
			/// One cache slot per column, null until the matching property is first read and set
			/// back to null by WhereClauseReset.
			/// </summary>
			private WhereParameter _Id_W = null;
			private WhereParameter _TripId_W = null;
			private WhereParameter _TrackId_W = null;
			private WhereParameter _PhotoPath1_W = null;
			private WhereParameter _PhotoPath2_W = null;
			private WhereParameter _PhotoFilename_W = null;
			private WhereParameter _Longitude_W = null;
			private WhereParameter _Latitude_W = null;
			private WhereParameter _Time_W = null;
			private WhereParameter _Elevation_W = null;
			private WhereParameter _VideoFilename_W = null;
			private WhereParameter _Width_W = null;
			private WhereParameter _Portrait_W = null;
			private WhereParameter _Height_W = null;
			private WhereParameter _UserCommentHtml_W = null;
			private WhereParameter _UserCommentText_W = null;
			private WhereParameter _Heading_W = null;
			private WhereParameter _Public_W = null;
			private BusinessEntity _entity;
			private TearOffWhereParameter _tearOff = null;
		}

		/// <summary>
		/// Built lazily and bound to this entity; FlushData sets _whereClause to null, after which
		/// the next read builds a new clause with empty caches.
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
		/// The entity's only reference to its where clause, read by Where and cleared by FlushData.
		/// </summary>
		private WhereClause _whereClause = null;
		#endregion

		#region Aggregate Clause
		/// <summary>
		/// Mirror of WhereClause for aggregates: column properties hand out AggregateParameter
		/// objects registered on the entity's Query through AddAggregateParameter, with the same
		/// one-per-column caching.
		/// </summary>
		public class AggregateClause
		{
			#region TearOff's
			/// <summary>
			/// Every read builds and registers a new AggregateParameter, so two reads of
			/// TearOff.Elevation add two separate aggregates over Elevation.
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
						// The aggregate reuses the column name and a fresh parameter object from
						// Parameters, just as the where conditions do.
						AggregateParameter aggregate = new AggregateParameter(ColumnNames.Id, Parameters.Id);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}

				public AggregateParameter TripId
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter(ColumnNames.TripId, Parameters.TripId);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}

				public AggregateParameter TrackId
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter(ColumnNames.TrackId, Parameters.TrackId);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}

				public AggregateParameter PhotoPath1
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter(ColumnNames.PhotoPath1, Parameters.PhotoPath1);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}

				public AggregateParameter PhotoPath2
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter(ColumnNames.PhotoPath2, Parameters.PhotoPath2);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}

				public AggregateParameter PhotoFilename
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter(ColumnNames.PhotoFilename, Parameters.PhotoFilename);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}

				public AggregateParameter Longitude
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter(ColumnNames.Longitude, Parameters.Longitude);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}

				public AggregateParameter Latitude
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter(ColumnNames.Latitude, Parameters.Latitude);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}

				public AggregateParameter Time
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter(ColumnNames.Time, Parameters.Time);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}

				public AggregateParameter Elevation
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter(ColumnNames.Elevation, Parameters.Elevation);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}

				public AggregateParameter VideoFilename
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter(ColumnNames.VideoFilename, Parameters.VideoFilename);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}

				public AggregateParameter Width
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter(ColumnNames.Width, Parameters.Width);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}

				public AggregateParameter Portrait
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter(ColumnNames.Portrait, Parameters.Portrait);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}

				public AggregateParameter Height
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter(ColumnNames.Height, Parameters.Height);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}

				public AggregateParameter UserCommentHtml
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter(ColumnNames.UserCommentHtml, Parameters.UserCommentHtml);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}

				public AggregateParameter UserCommentText
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter(ColumnNames.UserCommentText, Parameters.UserCommentText);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}

				public AggregateParameter Heading
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter(ColumnNames.Heading, Parameters.Heading);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}

				public AggregateParameter Public
				{
					get
					{
						AggregateParameter aggregate = new AggregateParameter(ColumnNames.Public, Parameters.Public);
						this._clause._entity.Query.AddAggregateParameter(aggregate);
						return aggregate;
					}
				}

				
				/// <summary>
				/// Back reference to reach the owning clause's entity.
				/// </summary>
				private AggregateClause _clause;
			}
			#endregion
		
			/// <summary>
			/// Holds the entity whose Query receives every aggregate registered through this
			/// clause.
			/// </summary>
			public AggregateClause(BusinessEntity entity)
			{
				this._entity = entity;
			}
			
			/// <summary>
			/// Created on first use and reused for every later call on this clause.
			/// </summary>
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
			/// The first read registers the aggregate through TearOff and caches it in _Id_W; later
			/// reads return that same object without adding another.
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

			public AggregateParameter TrackId
			{
				get 
				{
					if(_TrackId_W == null)
					{
						_TrackId_W = TearOff.TrackId;
					}
					return _TrackId_W; 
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

			/// <summary>
			/// Cached like Id; TearOff.Time is the way to add a second aggregate on Time.
			/// </summary>
			public AggregateParameter Time
			{
				get 
				{
					if(_Time_W == null)
					{
						_Time_W = TearOff.Time;
					}
					return _Time_W; 
				}
			}

			public AggregateParameter Elevation
			{
				get 
				{
					if(_Elevation_W == null)
					{
						_Elevation_W = TearOff.Elevation;
					}
					return _Elevation_W; 
				}
			}

			public AggregateParameter VideoFilename
			{
				get 
				{
					if(_VideoFilename_W == null)
					{
						_VideoFilename_W = TearOff.VideoFilename;
					}
					return _VideoFilename_W; 
				}
			}

			public AggregateParameter Width
			{
				get 
				{
					if(_Width_W == null)
					{
						_Width_W = TearOff.Width;
					}
					return _Width_W; 
				}
			}

			public AggregateParameter Portrait
			{
				get 
				{
					if(_Portrait_W == null)
					{
						_Portrait_W = TearOff.Portrait;
					}
					return _Portrait_W; 
				}
			}

			public AggregateParameter Height
			{
				get 
				{
					if(_Height_W == null)
					{
						_Height_W = TearOff.Height;
					}
					return _Height_W; 
				}
			}

			public AggregateParameter UserCommentHtml
			{
				get 
				{
					if(_UserCommentHtml_W == null)
					{
						_UserCommentHtml_W = TearOff.UserCommentHtml;
					}
					return _UserCommentHtml_W; 
				}
			}

			public AggregateParameter UserCommentText
			{
				get 
				{
					if(_UserCommentText_W == null)
					{
						_UserCommentText_W = TearOff.UserCommentText;
					}
					return _UserCommentText_W; 
				}
			}

			public AggregateParameter Heading
			{
				get 
				{
					if(_Heading_W == null)
					{
						_Heading_W = TearOff.Heading;
					}
					return _Heading_W; 
				}
			}

			public AggregateParameter Public
			{
				get 
				{
					if(_Public_W == null)
					{
						_Public_W = TearOff.Public;
					}
					return _Public_W; 
				}
			}

			#endregion
		
			#region Reset
		
			/// <summary>
			/// Clears every cached aggregate and then empties the Query's aggregate list, keeping
			/// the two in step the same way WhereClauseReset does for conditions.
			/// </summary>
			public void AggregateClauseReset()
			{
				

				#region Aggregate Parameter Reset
				this._Id_W = null;
				this._TripId_W = null;
				this._TrackId_W = null;
				this._PhotoPath1_W = null;
				this._PhotoPath2_W = null;
				this._PhotoFilename_W = null;
				this._Longitude_W = null;
				this._Latitude_W = null;
				this._Time_W = null;
				this._Elevation_W = null;
				this._VideoFilename_W = null;
				this._Width_W = null;
				this._Portrait_W = null;
				this._Height_W = null;
				this._UserCommentHtml_W = null;
				this._UserCommentText_W = null;
				this._Heading_W = null;
				this._Public_W = null;
				#endregion

				this._entity.Query.FlushAggregateParameters();
			}
				
			#endregion
	
			#region Private Members

			/// <summary>
			/// One cache slot per column, null until first read and reset to null by
			/// AggregateClauseReset.
			/// </summary>
			private AggregateParameter _Id_W = null;
			private AggregateParameter _TripId_W = null;
			private AggregateParameter _TrackId_W = null;
			private AggregateParameter _PhotoPath1_W = null;
			private AggregateParameter _PhotoPath2_W = null;
			private AggregateParameter _PhotoFilename_W = null;
			private AggregateParameter _Longitude_W = null;
			private AggregateParameter _Latitude_W = null;
			private AggregateParameter _Time_W = null;
			private AggregateParameter _Elevation_W = null;
			private AggregateParameter _VideoFilename_W = null;
			private AggregateParameter _Width_W = null;
			private AggregateParameter _Portrait_W = null;
			private AggregateParameter _Height_W = null;
			private AggregateParameter _UserCommentHtml_W = null;
			private AggregateParameter _UserCommentText_W = null;
			private AggregateParameter _Heading_W = null;
			private AggregateParameter _Public_W = null;
			private BusinessEntity _entity;
			private TearOffAggregateParameter _tearOff = null;

		
			#endregion



}

		/// <summary>
		/// Built lazily and bound to this entity; FlushData sets _aggregateClause to null, so the
		/// next read starts a new clause with empty caches.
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
		/// The entity's only reference to its aggregate clause, read by Aggregate and cleared by
		/// FlushData.
		/// </summary>
		private AggregateClause _aggregateClause = null;
		#endregion	

		#region Stored Procedure Params

		/// <summary>
		/// Adds all eighteen column parameters to the command in one fixed order, each tied to its
		/// column by SourceColumn so a data adapter running the command fills the value from the
		/// row being saved. OLE DB binds parameters by position, so this order must match the
		/// parameter order of the insert and update procedures.
		/// </summary>
		private IDbCommand CreateParameters(OleDbCommand cmd)
		{
			OleDbParameter param;

			// Each Parameters getter returns a new parameter, which lets the same definition go
			// into both the insert and the update command; an OleDbParameter can belong to only
			// one collection.
			param = cmd.Parameters.Add(Parameters.Id);
			param.SourceColumn = ColumnNames.Id;
			// Current means the row's present value, not the value as first loaded.
			param.SourceVersion = DataRowVersion.Current;

			param = cmd.Parameters.Add(Parameters.TripId);
			param.SourceColumn = ColumnNames.TripId;
			param.SourceVersion = DataRowVersion.Current;

			param = cmd.Parameters.Add(Parameters.TrackId);
			param.SourceColumn = ColumnNames.TrackId;
			param.SourceVersion = DataRowVersion.Current;

			param = cmd.Parameters.Add(Parameters.PhotoPath1);
			param.SourceColumn = ColumnNames.PhotoPath1;
			param.SourceVersion = DataRowVersion.Current;

			param = cmd.Parameters.Add(Parameters.PhotoPath2);
			param.SourceColumn = ColumnNames.PhotoPath2;
			param.SourceVersion = DataRowVersion.Current;

			param = cmd.Parameters.Add(Parameters.PhotoFilename);
			param.SourceColumn = ColumnNames.PhotoFilename;
			param.SourceVersion = DataRowVersion.Current;

			param = cmd.Parameters.Add(Parameters.Longitude);
			param.SourceColumn = ColumnNames.Longitude;
			param.SourceVersion = DataRowVersion.Current;

			param = cmd.Parameters.Add(Parameters.Latitude);
			param.SourceColumn = ColumnNames.Latitude;
			param.SourceVersion = DataRowVersion.Current;

			param = cmd.Parameters.Add(Parameters.Time);
			param.SourceColumn = ColumnNames.Time;
			param.SourceVersion = DataRowVersion.Current;

			param = cmd.Parameters.Add(Parameters.Elevation);
			param.SourceColumn = ColumnNames.Elevation;
			param.SourceVersion = DataRowVersion.Current;

			param = cmd.Parameters.Add(Parameters.VideoFilename);
			param.SourceColumn = ColumnNames.VideoFilename;
			param.SourceVersion = DataRowVersion.Current;

			param = cmd.Parameters.Add(Parameters.Width);
			param.SourceColumn = ColumnNames.Width;
			param.SourceVersion = DataRowVersion.Current;

			param = cmd.Parameters.Add(Parameters.Portrait);
			param.SourceColumn = ColumnNames.Portrait;
			param.SourceVersion = DataRowVersion.Current;

			param = cmd.Parameters.Add(Parameters.Height);
			param.SourceColumn = ColumnNames.Height;
			param.SourceVersion = DataRowVersion.Current;

			param = cmd.Parameters.Add(Parameters.UserCommentHtml);
			param.SourceColumn = ColumnNames.UserCommentHtml;
			param.SourceVersion = DataRowVersion.Current;

			param = cmd.Parameters.Add(Parameters.UserCommentText);
			param.SourceColumn = ColumnNames.UserCommentText;
			param.SourceVersion = DataRowVersion.Current;

			param = cmd.Parameters.Add(Parameters.Heading);
			param.SourceColumn = ColumnNames.Heading;
			param.SourceVersion = DataRowVersion.Current;

			param = cmd.Parameters.Add(Parameters.Public);
			param.SourceColumn = ColumnNames.Public;
			param.SourceVersion = DataRowVersion.Current;

			// The same command object is returned, so a caller may ignore the result, as
			// GetInsertCommand and GetUpdateCommand do.
			return cmd;
		}
	
		#endregion		
	
		#region Dynamic Query Support

		/// <summary>
		/// Insert command for the dynamic save path: a stored procedure call carrying all eighteen
		/// column parameters, Id included even though Id is the auto key column.
		/// </summary>
		protected override IDbCommand GetInsertCommand()
		{
			OleDbCommand cmd = new OleDbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "[" + this.SchemaStoredProcedure + "proc_TripTrackPhotoInsert]";
			CreateParameters(cmd);

			return cmd;
		}
   
		/// <summary>
		/// Built the same way as the insert command and differs only in procedure name; the
		/// procedure receives Id together with every other column.
		/// </summary>
		protected override IDbCommand GetUpdateCommand()
		{
			OleDbCommand cmd = new OleDbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "[" + this.SchemaStoredProcedure + "proc_TripTrackPhotoUpdate]";
			CreateParameters(cmd);

			return cmd;
		}
	
		/// <summary>
		/// Only Id is bound here, so the delete procedure receives the key alone; the parameter is
		/// built inline rather than through CreateParameters.
		/// </summary>
		protected override IDbCommand GetDeleteCommand()
		{
			OleDbCommand cmd = new OleDbCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "[" + this.SchemaStoredProcedure + "proc_TripTrackPhotoDelete]";
			OleDbParameter param;
			param = cmd.Parameters.Add(Parameters.Id);
			param.SourceColumn = ColumnNames.Id;
			param.SourceVersion = DataRowVersion.Current;

			return cmd;
		}
		#endregion	

		#region Parameters

		/// <summary>
		/// The one place holding the OLE DB name, type and size of each column parameter. Every
		/// property builds a new object on each read, so a caller may add the result to any command
		/// or use it as a dictionary key without affecting anyone else.
		/// </summary>
		protected class Parameters 
		{
			public static OleDbParameter Id
			{
				get
				{
					// Integer columns are declared as OleDbType.Numeric with size 0; TripId,
					// TrackId, Elevation, Width, Height and Heading use the same declaration.
					return new OleDbParameter("@Id", OleDbType.Numeric, 0);
				}
			}
			public static OleDbParameter TripId
			{
				get
				{
					return new OleDbParameter("@TripId", OleDbType.Numeric, 0);
				}
			}
			public static OleDbParameter TrackId
			{
				get
				{
					return new OleDbParameter("@TrackId", OleDbType.Numeric, 0);
				}
			}
			public static OleDbParameter PhotoPath1
			{
				get
				{
					// Text paths and file names use VarWChar with a size of 250.
					return new OleDbParameter("@PhotoPath1", OleDbType.VarWChar, 250);
				}
			}
			public static OleDbParameter PhotoPath2
			{
				get
				{
					return new OleDbParameter("@PhotoPath2", OleDbType.VarWChar, 250);
				}
			}
			public static OleDbParameter PhotoFilename
			{
				get
				{
					return new OleDbParameter("@PhotoFilename", OleDbType.VarWChar, 250);
				}
			}
			public static OleDbParameter Longitude
			{
				get
				{
					return new OleDbParameter("@Longitude", OleDbType.Double, 0);
				}
			}
			public static OleDbParameter Latitude
			{
				get
				{
					return new OleDbParameter("@Latitude", OleDbType.Double, 0);
				}
			}
			public static OleDbParameter Time
			{
				get
				{
					// DateTime values are bound as OleDbType.Date.
					return new OleDbParameter("@Time", OleDbType.Date, 0);
				}
			}
			public static OleDbParameter Elevation
			{
				get
				{
					return new OleDbParameter("@Elevation", OleDbType.Numeric, 0);
				}
			}
			public static OleDbParameter VideoFilename
			{
				get
				{
					return new OleDbParameter("@VideoFileName", OleDbType.VarWChar, 250);
				}
			}
			public static OleDbParameter Width
			{
				get
				{
					return new OleDbParameter("@Width", OleDbType.Numeric, 0);
				}
			}
			public static OleDbParameter Portrait
			{
				get
				{
					// Boolean columns are passed as OleDbType.Boolean with a size argument of 2;
					// Public uses the same declaration.
					return new OleDbParameter("@Portrait", OleDbType.Boolean, 2);
				}
			}
			public static OleDbParameter Height
			{
				get
				{
					return new OleDbParameter("@Height", OleDbType.Numeric, 0);
				}
			}
			public static OleDbParameter UserCommentHtml
			{
				get
				{
					// Both comment columns use LongVarWChar with size 0, unlike the fixed-size
					// VarWChar text parameters.
					return new OleDbParameter("@UserCommentHtml", OleDbType.LongVarWChar, 0);
				}
			}
			public static OleDbParameter UserCommentText
			{
				get
				{
					return new OleDbParameter("@UserCommentText", OleDbType.LongVarWChar, 0);
				}
			}
			public static OleDbParameter Heading
			{
				get
				{
					return new OleDbParameter("@Heading", OleDbType.Numeric, 0);
				}
			}
			public static OleDbParameter Public
			{
				get
				{
					return new OleDbParameter("@Public", OleDbType.Boolean, 2);
				}
			}
		}
		#endregion	
	
		#region ColumnNames
	
		/// <summary>
		/// Column names used as keys by the typed getters and setters, the where and aggregate
		/// parameters, and the SourceColumn bindings.
		/// </summary>
		public class ColumnNames
		{ 
		    public const string Id = "Id";
		    public const string TripId = "TripId";
		    public const string TrackId = "TrackId";
		    public const string PhotoPath1 = "PhotoPath1";
		    public const string PhotoPath2 = "PhotoPath2";
		    public const string PhotoFilename = "PhotoFilename";
		    public const string Longitude = "Longitude";
		    public const string Latitude = "Latitude";
		    public const string Time = "Time";
		    public const string Elevation = "Elevation";
		    public const string VideoFilename = "VideoFilename";
		    public const string Width = "Width";
		    public const string Portrait = "Portrait";
		    public const string Height = "Height";
		    public const string UserCommentHtml = "UserCommentHtml";
		    public const string UserCommentText = "UserCommentText";
		    public const string Heading = "Heading";
		    public const string Public = "Public";
		
			/// <summary>
			/// Builds its lookup table on the first call and reuses it afterwards. Each column maps
			/// to the property spelled the same way, so ToPropertyName("Latitude") returns
			/// "Latitude"; a name not listed, or one differing in case, yields null, because the
			/// Hashtable indexer returns null for a missing key and its default comparer is
			/// case-sensitive.
			/// </summary>
			static public string ToPropertyName(string columnName)
			{
				if(ht == null)
				{
					ht = new Hashtable();
					
					ht[Id] = _TripTrackPhoto.PropertyNames.Id;
					ht[TripId] = _TripTrackPhoto.PropertyNames.TripId;
					ht[TrackId] = _TripTrackPhoto.PropertyNames.TrackId;
					ht[PhotoPath1] = _TripTrackPhoto.PropertyNames.PhotoPath1;
					ht[PhotoPath2] = _TripTrackPhoto.PropertyNames.PhotoPath2;
					ht[PhotoFilename] = _TripTrackPhoto.PropertyNames.PhotoFilename;
					ht[Longitude] = _TripTrackPhoto.PropertyNames.Longitude;
					ht[Latitude] = _TripTrackPhoto.PropertyNames.Latitude;
					ht[Time] = _TripTrackPhoto.PropertyNames.Time;
					ht[Elevation] = _TripTrackPhoto.PropertyNames.Elevation;
					ht[VideoFilename] = _TripTrackPhoto.PropertyNames.VideoFilename;
					ht[Width] = _TripTrackPhoto.PropertyNames.Width;
					ht[Portrait] = _TripTrackPhoto.PropertyNames.Portrait;
					ht[Height] = _TripTrackPhoto.PropertyNames.Height;
					ht[UserCommentHtml] = _TripTrackPhoto.PropertyNames.UserCommentHtml;
					ht[UserCommentText] = _TripTrackPhoto.PropertyNames.UserCommentText;
					ht[Heading] = _TripTrackPhoto.PropertyNames.Heading;
					ht[Public] = _TripTrackPhoto.PropertyNames.Public;
				}

				return (string)ht[columnName];
			}

			/// <summary>
			/// Static, so one table serves all instances; it stays null until the first call.
			/// </summary>
			static private Hashtable ht = null; 			
		}
		#endregion	
		
		#region PropertyNames
	
		/// <summary>
		/// Names of the typed properties; ToColumnName is the inverse of ColumnNames.ToPropertyName
		/// and shares its first-call table building and its null result for unknown names.
		/// </summary>
		public class PropertyNames
		{ 
		    public const string Id = "Id";
		    public const string TripId = "TripId";
		    public const string TrackId = "TrackId";
		    public const string PhotoPath1 = "PhotoPath1";
		    public const string PhotoPath2 = "PhotoPath2";
		    public const string PhotoFilename = "PhotoFilename";
		    public const string Longitude = "Longitude";
		    public const string Latitude = "Latitude";
		    public const string Time = "Time";
		    public const string Elevation = "Elevation";
		    public const string VideoFilename = "VideoFilename";
		    public const string Width = "Width";
		    public const string Portrait = "Portrait";
		    public const string Height = "Height";
		    public const string UserCommentHtml = "UserCommentHtml";
		    public const string UserCommentText = "UserCommentText";
		    public const string Heading = "Heading";
		    public const string Public = "Public";
		
			static public string ToColumnName(string propertyName)
			{
				if(ht == null)
				{
					ht = new Hashtable();
					
					// Keys are property names and values are column names, the reverse of the
					// table in ColumnNames.
					ht[Id] = _TripTrackPhoto.ColumnNames.Id;
					ht[TripId] = _TripTrackPhoto.ColumnNames.TripId;
					ht[TrackId] = _TripTrackPhoto.ColumnNames.TrackId;
					ht[PhotoPath1] = _TripTrackPhoto.ColumnNames.PhotoPath1;
					ht[PhotoPath2] = _TripTrackPhoto.ColumnNames.PhotoPath2;
					ht[PhotoFilename] = _TripTrackPhoto.ColumnNames.PhotoFilename;
					ht[Longitude] = _TripTrackPhoto.ColumnNames.Longitude;
					ht[Latitude] = _TripTrackPhoto.ColumnNames.Latitude;
					ht[Time] = _TripTrackPhoto.ColumnNames.Time;
					ht[Elevation] = _TripTrackPhoto.ColumnNames.Elevation;
					ht[VideoFilename] = _TripTrackPhoto.ColumnNames.VideoFilename;
					ht[Width] = _TripTrackPhoto.ColumnNames.Width;
					ht[Portrait] = _TripTrackPhoto.ColumnNames.Portrait;
					ht[Height] = _TripTrackPhoto.ColumnNames.Height;
					ht[UserCommentHtml] = _TripTrackPhoto.ColumnNames.UserCommentHtml;
					ht[UserCommentText] = _TripTrackPhoto.ColumnNames.UserCommentText;
					ht[Heading] = _TripTrackPhoto.ColumnNames.Heading;
					ht[Public] = _TripTrackPhoto.ColumnNames.Public;
				}

				return (string)ht[propertyName];
			}

			/// <summary>
			/// A static table separate from the one in ColumnNames, although both hold the same
			/// eighteen names.
			/// </summary>
			static private Hashtable ht = null; 			
		}
		#endregion		
	
		#region StringPropertyNames
	
		/// <summary>
		/// Names of the s_ string properties, for code that binds to them by name; unlike the other
		/// name classes, this one has no lookup method.
		/// </summary>
		public class StringPropertyNames
		{ 
		    public const string Id = "s_Id";
		    public const string TripId = "s_TripId";
		    public const string TrackId = "s_TrackId";
		    public const string PhotoPath1 = "s_PhotoPath1";
		    public const string PhotoPath2 = "s_PhotoPath2";
		    public const string PhotoFilename = "s_PhotoFilename";
		    public const string Longitude = "s_Longitude";
		    public const string Latitude = "s_Latitude";
		    public const string Time = "s_Time";
		    public const string Elevation = "s_Elevation";
		    public const string VideoFilename = "s_VideoFilename";
		    public const string Width = "s_Width";
		    public const string Portrait = "s_Portrait";
		    public const string Height = "s_Height";
		    public const string UserCommentHtml = "s_UserCommentHtml";
		    public const string UserCommentText = "s_UserCommentText";
		    public const string Heading = "s_Heading";
		    public const string Public = "s_Public";
		
		}
		#endregion		
	}
}
