-- Tracker's database: the tables of the Tracker.DataLayer entities and their saved queries.
-- The data layer runs a saved query by its name; its values are bound by position as @p1, @p2, ...
-- (for insert and update in the table's column order, Id first). Run once when the database file is missing.

CREATE TABLE [Trip] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [TNS_Id] INT,
    [JournalId] INT,
    [TripName] VARCHAR(255),
    [StartDate] DATETIME,
    [EndDate] DATETIME,
    [DescriptionPublic] TEXT,
    [DescriptionPrivate] TEXT,
    [GPX] TEXT
);
CREATE TABLE [Track] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [TripId] INT,
    [TrackName] VARCHAR(255),
    [StartDate] DATETIME,
    [EndDate] DATETIME,
    [DescriptionPublic] TEXT,
    [DescriptionPrivate] TEXT,
    [Weather] VARCHAR(255),
    [Wind] VARCHAR(50),
    [Gpx] TEXT
);
CREATE TABLE [TripTrackPhoto] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [TripId] INT,
    [TrackId] INT,
    [PhotoPath1] VARCHAR(250),
    [PhotoPath2] VARCHAR(250),
    [PhotoFilename] VARCHAR(250),
    [Longitude] DOUBLE,
    [Latitude] DOUBLE,
    [Time] DATETIME,
    [Elevation] INT,
    [VideoFilename] VARCHAR(250),
    [Width] INT,
    [Portrait] BIT,
    [Height] INT,
    [UserCommentHtml] TEXT,
    [UserCommentText] TEXT,
    [Heading] INT,
    [Public] BIT
);
CREATE TABLE [POI] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [TNS_Id] INT,
    [POItype_Id] INT,
    [Name] VARCHAR(200),
    [Longitude] DOUBLE,
    [Latitude] DOUBLE,
    [Description] TEXT
);
CREATE TABLE [POIPhoto] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [POIId] INT,
    [PhotoPath1] VARCHAR(250),
    [PhotoPath2] VARCHAR(250),
    [PhotoFilename] VARCHAR(250)
);
CREATE TABLE [Setting] (
    [Id] VARCHAR(255) PRIMARY KEY,
    [Value] TEXT
);
CREATE TABLE [Journal] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Title] VARCHAR(255),
    [StartDate] DATETIME,
    [EndDate] DATETIME
);

CREATE TABLE [Queries] (
    [Name] VARCHAR(64) PRIMARY KEY,
    [Sql] TEXT
);
INSERT INTO [Queries] VALUES ('proc_TripLoadAll', 'SELECT * FROM [Trip]');
INSERT INTO [Queries] VALUES ('proc_TripLoadByPrimaryKey', 'SELECT * FROM [Trip] WHERE [Id] = @p1');
INSERT INTO [Queries] VALUES ('proc_TripInsert', 'INSERT INTO [Trip] ([Id], [TNS_Id], [JournalId], [TripName], [StartDate], [EndDate], [DescriptionPublic], [DescriptionPrivate], [GPX]) VALUES (@p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9)');
INSERT INTO [Queries] VALUES ('proc_TripUpdate', 'UPDATE [Trip] SET [TNS_Id] = @p2, [JournalId] = @p3, [TripName] = @p4, [StartDate] = @p5, [EndDate] = @p6, [DescriptionPublic] = @p7, [DescriptionPrivate] = @p8, [GPX] = @p9 WHERE [Id] = @p1');
INSERT INTO [Queries] VALUES ('proc_TripDelete', 'DELETE FROM [Trip] WHERE [Id] = @p1');
INSERT INTO [Queries] VALUES ('proc_TrackLoadAll', 'SELECT * FROM [Track]');
INSERT INTO [Queries] VALUES ('proc_TrackLoadByPrimaryKey', 'SELECT * FROM [Track] WHERE [Id] = @p1');
INSERT INTO [Queries] VALUES ('proc_TrackInsert', 'INSERT INTO [Track] ([Id], [TripId], [TrackName], [StartDate], [EndDate], [DescriptionPublic], [DescriptionPrivate], [Weather], [Wind], [Gpx]) VALUES (@p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10)');
INSERT INTO [Queries] VALUES ('proc_TrackUpdate', 'UPDATE [Track] SET [TripId] = @p2, [TrackName] = @p3, [StartDate] = @p4, [EndDate] = @p5, [DescriptionPublic] = @p6, [DescriptionPrivate] = @p7, [Weather] = @p8, [Wind] = @p9, [Gpx] = @p10 WHERE [Id] = @p1');
INSERT INTO [Queries] VALUES ('proc_TrackDelete', 'DELETE FROM [Track] WHERE [Id] = @p1');
INSERT INTO [Queries] VALUES ('proc_TripTrackPhotoLoadAll', 'SELECT * FROM [TripTrackPhoto]');
INSERT INTO [Queries] VALUES ('proc_TripTrackPhotoLoadByPrimaryKey', 'SELECT * FROM [TripTrackPhoto] WHERE [Id] = @p1');
INSERT INTO [Queries] VALUES ('proc_TripTrackPhotoInsert', 'INSERT INTO [TripTrackPhoto] ([Id], [TripId], [TrackId], [PhotoPath1], [PhotoPath2], [PhotoFilename], [Longitude], [Latitude], [Time], [Elevation], [VideoFilename], [Width], [Portrait], [Height], [UserCommentHtml], [UserCommentText], [Heading], [Public]) VALUES (@p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14, @p15, @p16, @p17, @p18)');
INSERT INTO [Queries] VALUES ('proc_TripTrackPhotoUpdate', 'UPDATE [TripTrackPhoto] SET [TripId] = @p2, [TrackId] = @p3, [PhotoPath1] = @p4, [PhotoPath2] = @p5, [PhotoFilename] = @p6, [Longitude] = @p7, [Latitude] = @p8, [Time] = @p9, [Elevation] = @p10, [VideoFilename] = @p11, [Width] = @p12, [Portrait] = @p13, [Height] = @p14, [UserCommentHtml] = @p15, [UserCommentText] = @p16, [Heading] = @p17, [Public] = @p18 WHERE [Id] = @p1');
INSERT INTO [Queries] VALUES ('proc_TripTrackPhotoDelete', 'DELETE FROM [TripTrackPhoto] WHERE [Id] = @p1');
INSERT INTO [Queries] VALUES ('proc_POILoadAll', 'SELECT * FROM [POI]');
INSERT INTO [Queries] VALUES ('proc_POILoadByPrimaryKey', 'SELECT * FROM [POI] WHERE [Id] = @p1');
INSERT INTO [Queries] VALUES ('proc_POIInsert', 'INSERT INTO [POI] ([Id], [TNS_Id], [POItype_Id], [Name], [Longitude], [Latitude], [Description]) VALUES (@p1, @p2, @p3, @p4, @p5, @p6, @p7)');
INSERT INTO [Queries] VALUES ('proc_POIUpdate', 'UPDATE [POI] SET [TNS_Id] = @p2, [POItype_Id] = @p3, [Name] = @p4, [Longitude] = @p5, [Latitude] = @p6, [Description] = @p7 WHERE [Id] = @p1');
INSERT INTO [Queries] VALUES ('proc_POIDelete', 'DELETE FROM [POI] WHERE [Id] = @p1');
INSERT INTO [Queries] VALUES ('proc_POIPhotoLoadAll', 'SELECT * FROM [POIPhoto]');
INSERT INTO [Queries] VALUES ('proc_POIPhotoLoadByPrimaryKey', 'SELECT * FROM [POIPhoto] WHERE [Id] = @p1');
INSERT INTO [Queries] VALUES ('proc_POIPhotoInsert', 'INSERT INTO [POIPhoto] ([Id], [POIId], [PhotoPath1], [PhotoPath2], [PhotoFilename]) VALUES (@p1, @p2, @p3, @p4, @p5)');
INSERT INTO [Queries] VALUES ('proc_POIPhotoUpdate', 'UPDATE [POIPhoto] SET [POIId] = @p2, [PhotoPath1] = @p3, [PhotoPath2] = @p4, [PhotoFilename] = @p5 WHERE [Id] = @p1');
INSERT INTO [Queries] VALUES ('proc_POIPhotoDelete', 'DELETE FROM [POIPhoto] WHERE [Id] = @p1');
INSERT INTO [Queries] VALUES ('proc_SettingLoadAll', 'SELECT * FROM [Setting]');
INSERT INTO [Queries] VALUES ('proc_SettingLoadByPrimaryKey', 'SELECT * FROM [Setting] WHERE [Id] = @p1');
INSERT INTO [Queries] VALUES ('proc_SettingInsert', 'INSERT INTO [Setting] ([Id], [Value]) VALUES (@p1, @p2)');
INSERT INTO [Queries] VALUES ('proc_SettingUpdate', 'UPDATE [Setting] SET [Value] = @p2 WHERE [Id] = @p1');
INSERT INTO [Queries] VALUES ('proc_SettingDelete', 'DELETE FROM [Setting] WHERE [Id] = @p1');
INSERT INTO [Queries] VALUES ('proc_JournalLoadAll', 'SELECT * FROM [Journal]');
INSERT INTO [Queries] VALUES ('proc_JournalLoadByPrimaryKey', 'SELECT * FROM [Journal] WHERE [Id] = @p1');
INSERT INTO [Queries] VALUES ('proc_JournalInsert', 'INSERT INTO [Journal] ([Id], [Title], [StartDate], [EndDate]) VALUES (@p1, @p2, @p3, @p4)');
INSERT INTO [Queries] VALUES ('proc_JournalUpdate', 'UPDATE [Journal] SET [Title] = @p2, [StartDate] = @p3, [EndDate] = @p4 WHERE [Id] = @p1');
INSERT INTO [Queries] VALUES ('proc_JournalDelete', 'DELETE FROM [Journal] WHERE [Id] = @p1');
INSERT INTO [Queries] VALUES ('proc_TripLoadDescriptions', 'SELECT [Id], [TripName], [DescriptionPublic], [DescriptionPrivate], [StartDate], [EndDate] FROM [Trip] ORDER BY [StartDate] DESC');
