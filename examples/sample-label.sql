-- A label in the stand-in label format (see README): an SQLite file with the tables and columns
-- of a V6 .lab file, each column declared with the type Mono.Data.Sqlite maps to the .NET type
-- Jet gives (SMALLINT Int16, INT Int32, REAL Single, DOUBLE Double, BIT Boolean, TEXT String,
-- BLOB byte[]). Make it a label with: sqlite3 /tmp/sample.lab < examples/sample-label.sql

CREATE TABLE AtomBucket (
  nType SMALLINT NOT NULL, nIndex SMALLINT NOT NULL DEFAULT 0, nParent SMALLINT NOT NULL DEFAULT 0,
  nProtonID SMALLINT NOT NULL DEFAULT 0, sName TEXT,
  fLeft REAL NOT NULL DEFAULT 0, fTop REAL NOT NULL DEFAULT 0, fWidth REAL NOT NULL DEFAULT 0, fHeight REAL NOT NULL DEFAULT 0,
  nRotation SMALLINT NOT NULL DEFAULT 0, bVisible BIT NOT NULL DEFAULT 1,
  lForeColor INT NOT NULL DEFAULT 0, lFillColor INT NOT NULL DEFAULT 16777215,
  nDrawMode SMALLINT NOT NULL DEFAULT 12, nDrawStyle SMALLINT NOT NULL DEFAULT 0,
  nDrawWidth SMALLINT NOT NULL DEFAULT 1, nFillStyle SMALLINT NOT NULL DEFAULT 1,
  nSVType SMALLINT NOT NULL DEFAULT 0, sSValue TEXT, sSValueMemo TEXT, sSPlaceHld TEXT, sSVPrompt TEXT,
  sPreString TEXT, sPostString TEXT, sSFormat TEXT, sSFormatBC TEXT, sDBColName TEXT, sOOName TEXT,
  nSubSMode SMALLINT NOT NULL DEFAULT 0, bSubSTxIncBefore BIT NOT NULL DEFAULT 0, nSubSTxIncBefore SMALLINT NOT NULL DEFAULT 0,
  bSubSTxIncAfter BIT NOT NULL DEFAULT 0, nSubSTxIncAfter SMALLINT NOT NULL DEFAULT 0,
  bSubSTxIgPrevBlk BIT NOT NULL DEFAULT 0, bSubSBCIncInBCV BIT NOT NULL DEFAULT 1, bSubSBCIncInCap BIT NOT NULL DEFAULT 1,
  nDTVal SMALLINT NOT NULL DEFAULT -1, nDT4Mat_D SMALLINT NOT NULL DEFAULT 0, nDT4Mat_T SMALLINT NOT NULL DEFAULT 0,
  nDTOffsetYrs SMALLINT NOT NULL DEFAULT 0, nDTOffsetMns SMALLINT NOT NULL DEFAULT 0, nDTOffsetDays SMALLINT NOT NULL DEFAULT 0,
  nAutoDirection SMALLINT NOT NULL DEFAULT 0, dAutoSeed DOUBLE NOT NULL DEFAULT 1, dAutoStep DOUBLE NOT NULL DEFAULT 1,
  dAutoEvery DOUBLE NOT NULL DEFAULT 1, bAutoRollover BIT NOT NULL DEFAULT 0, sAutoRollover TEXT,
  bAutoReset BIT NOT NULL DEFAULT 0, sAutoReset TEXT, bAutoSaveSeed BIT NOT NULL DEFAULT 0,
  nSerialAlphaCharSet SMALLINT NOT NULL DEFAULT 1, dSerialAlphaSeed DOUBLE NOT NULL DEFAULT 0,
  dSerialAlphaStep DOUBLE NOT NULL DEFAULT 1, dSerialAlphaEvery DOUBLE NOT NULL DEFAULT 1,
  bSerialAlphaRollover BIT NOT NULL DEFAULT 0, dSerialAlphaRollover DOUBLE NOT NULL DEFAULT 25,
  bSerialAlphaReset BIT NOT NULL DEFAULT 0, dSerialAlphaReset DOUBLE NOT NULL DEFAULT 0,
  bSerialAlphaSaveSeed BIT NOT NULL DEFAULT 0,
  sPickListID TEXT, dLoopThruPickListStep DOUBLE NOT NULL DEFAULT 1, dLoopThruPickListEvery DOUBLE NOT NULL DEFAULT 1,
  sFontName TEXT, nFontSize SMALLINT NOT NULL DEFAULT 10, bFontBold BIT NOT NULL DEFAULT 0,
  bFontItalic BIT NOT NULL DEFAULT 0, bFontStrike BIT NOT NULL DEFAULT 0, bFontUnder BIT NOT NULL DEFAULT 0,
  nTxtAutoSize SMALLINT NOT NULL DEFAULT 0, nTxtJustify SMALLINT NOT NULL DEFAULT 0,
  sPicFileName TEXT, bPicLinkFile BIT NOT NULL DEFAULT 0, bPicStretch BIT NOT NULL DEFAULT 1, PictureData BLOB,
  nBcSym INT NOT NULL DEFAULT 0, fBcBarHeight REAL NOT NULL DEFAULT 0.5, fBcBarWidth REAL NOT NULL DEFAULT 0.01,
  fBcBarWidth_Percent REAL NOT NULL DEFAULT 100, fBcUpcEanBarHeight REAL NOT NULL DEFAULT 0.5,
  nBcRatio SMALLINT NOT NULL DEFAULT 25, nBcCapAlign SMALLINT NOT NULL DEFAULT 2,
  nBcStartChar SMALLINT NOT NULL DEFAULT 1, nBcStopChar SMALLINT NOT NULL DEFAULT 1, nBcMaxiMode SMALLINT NOT NULL DEFAULT 4,
  bBcAppend BIT NOT NULL DEFAULT 0, bBcCheck BIT NOT NULL DEFAULT 0, bBcCheckInCaption BIT NOT NULL DEFAULT 0,
  bBcShowStartStop BIT NOT NULL DEFAULT 0, bBcSpecifyHeight BIT NOT NULL DEFAULT 1, bBcUCCEAN128 BIT NOT NULL DEFAULT 0,
  nBearerBarType SMALLINT, fBearerBarWidth REAL,
  n2DCols SMALLINT NOT NULL DEFAULT 0, n2DRows SMALLINT NOT NULL DEFAULT 0, n2DErrLvl SMALLINT NOT NULL DEFAULT 2,
  b2DTruncate BIT NOT NULL DEFAULT 0);

INSERT INTO AtomBucket (nType, nIndex, sName, fLeft, fTop, fWidth, fHeight, nDrawWidth) VALUES
  (1, 1, 'Line1', 0.1, 0.1, 1.1, 0.1, 2);
INSERT INTO AtomBucket (nType, nIndex, sName, fLeft, fTop, fWidth, fHeight, lForeColor, nDrawStyle, nFillStyle) VALUES
  (2, 2, 'Rectangle1', 0.1, 0.2, 1.0, 0.5, 255, 1, 0),
  (4, 3, 'Ellipse1', 1.2, 0.2, 0.5, 0.5, 16711680, 2, 6);
INSERT INTO AtomBucket (nType, nIndex, sName, fLeft, fTop, fWidth, fHeight, nSVType, sSValue, sFontName, nFontSize, bFontBold) VALUES
  (5, 4, 'Text1', 0.1, 0.75, 1.5, 0.2, 0, 'Sample label', 'DejaVu Sans', 12, 1),
  (5, 5, 'Serial1', 1.7, 0.75, 0.8, 0.2, 1, '1000', 'DejaVu Serif', 10, 0);
UPDATE AtomBucket SET dAutoSeed = 1000, dAutoStep = 5 WHERE sName = 'Serial1';
INSERT INTO AtomBucket (nType, nIndex, sName, fLeft, fTop, fWidth, fHeight, nSVType, sSValue, sFontName, nBcSym) VALUES
  (6, 6, 'Barcode1', 0.1, 1.0, 2.0, 0.6, 0, '12345678', 'DejaVu Sans', 6);
INSERT INTO AtomBucket (nType, nIndex, sName, fLeft, fTop, fWidth, fHeight, sPicFileName) VALUES
  (7, 7, 'Picture1', 2.2, 0.1, 0.4, 0.4, 'logo.png');

CREATE TABLE PageLayout (Family TEXT, Type TEXT, Description TEXT, Across SMALLINT, Down SMALLINT,
  MarginTop REAL, MarginLeft REAL, SpaceHorz REAL, SpaceVert REAL, LabelWidth REAL, LabelHeight REAL,
  RoundedBorder BIT);
INSERT INTO PageLayout VALUES ('Avery', '5160', 'Address', 3, 10, 0.5, 0.1875, 0.125, 0, 2.625, 1, 1);

-- Read by position as well: 0 the data source type, 1 the data source, 2 the record source,
-- 20 the file extension; sUnused6 to sUnused19 only keep those positions.
CREATE TABLE ExtDataSrc5 (lDataSourceType INT, sDataSource TEXT, sRecordSource TEXT, sTxtDelim TEXT,
  nODBCBracketOption SMALLINT, sODBCBracketCharacters TEXT, sUnused6 TEXT, sUnused7 TEXT, sUnused8 TEXT,
  sUnused9 TEXT, sUnused10 TEXT, sUnused11 TEXT, sUnused12 TEXT, sUnused13 TEXT, sUnused14 TEXT,
  sUnused15 TEXT, sUnused16 TEXT, sUnused17 TEXT, sUnused18 TEXT, sUnused19 TEXT, sFileExtensions TEXT);
INSERT INTO ExtDataSrc5 (lDataSourceType, sDataSource, sRecordSource, sTxtDelim, nODBCBracketOption,
  sODBCBracketCharacters, sFileExtensions) VALUES (12, '/data/', 'items#csv', ',', 0, '', 'csv');

CREATE TABLE Fields (sName TEXT, FieldName TEXT, DataType TEXT);
INSERT INTO Fields VALUES ('items#csv: SKU', 'SKU', '10'), ('items#csv: Qty', 'Qty', '3');

CREATE TABLE Tables (TableName TEXT, bUse1stRowAsColumnHeader BIT);
INSERT INTO Tables VALUES ('items#csv', 1);

CREATE TABLE FilterNew (FSName TEXT, TableName TEXT, LParen TEXT, LVal TEXT, Op TEXT, RVal TEXT,
  RParen TEXT, Logical TEXT);
INSERT INTO FilterNew VALUES ('Filter1', 'items#csv', '', 'SKU', '<>', 'A1', '', 'AND'),
  ('Filter1', 'items#csv', '', 'Qty', '>', '5', '', '(End)');

CREATE TABLE SortNew (sName TEXT, TableName TEXT, Status TEXT);
INSERT INTO SortNew VALUES ('Sort 1', 'items#csv', 'Active');

CREATE TABLE FSCriteria (Name TEXT, "Index" INT, "Default" BIT);
INSERT INTO FSCriteria VALUES ('Filter1', 1, 1);

CREATE TABLE Units (nUnits SMALLINT);
INSERT INTO Units VALUES (5);

CREATE TABLE Links (StartTableName TEXT, StartFieldName TEXT, StopTableName TEXT, StopFieldName TEXT);

CREATE TABLE Project (nLABFileVersion_Major SMALLINT, bPhoneBook BIT);
INSERT INTO Project VALUES (6, 0);

CREATE TABLE PrintInfo (PrinterName TEXT);
INSERT INTO PrintInfo VALUES ('Label Printer');
