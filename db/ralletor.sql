CREATE DATABASE IF NOT EXISTS ralletor CHARACTER SET latin1; USE ralletor;

-- 003 RalleTor: Schedule / TaskSchedular (dates are days from 28/12/1800)
CREATE TABLE IF NOT EXISTS ScheduleMaster (
  ScheduleOwnCode INT NOT NULL PRIMARY KEY,
  ScheduleType INT,
  StartDate INT,
  StartTime VARCHAR(20),
  NoOfDays INT,
  NoOfWeeks INT,
  WeekList VARCHAR(100),
  MonthList VARCHAR(120),
  DaysList VARCHAR(100),
  WeekIndexList VARCHAR(40),
  IsTemplate VARCHAR(1)
);

-- 003 RalleTor: ShowHistory (Ctrl+H on SortedDataGridViewForDocument)
CREATE TABLE IF NOT EXISTS DocumentHistory (
  DocumentMasterCode INT,
  OwnCode INT,
  ChangedOn DATETIME,
  UserCode INT,
  Operation VARCHAR(20)
);

-- 016 BasicClasses: User reads UserMst by column position
CREATE TABLE IF NOT EXISTS UserMst (
  UserCode INT NOT NULL PRIMARY KEY,
  EmpCode INT,
  Login VARCHAR(30),
  pwd VARCHAR(21),
  RoleCode INT,
  CancelFlag SMALLINT DEFAULT 0
);

-- 016 BasicClasses: Role reads RoleCode, RoleName, Level by position
CREATE TABLE IF NOT EXISTS RoleMst (
  RoleCode INT NOT NULL PRIMARY KEY,
  RoleName VARCHAR(40),
  Level INT,
  DesignationCode INT DEFAULT 0
);

-- 016 BasicClasses: rights per role; MasterType 1 = masters, 2 = documents
CREATE TABLE IF NOT EXISTS DocumentMasterAccessTable (
  RoleCode INT,
  MasterType INT,
  DocumentMasterCode INT,
  AllowInsert CHAR(1),
  AllowChange CHAR(1),
  AllowDelete CHAR(1),
  AllowPrint CHAR(1),
  AllowCancel CHAR(1)
);
-- MasterAccess and DocumentAccess name the table in lower case (table names are case-sensitive here)
CREATE OR REPLACE VIEW documentmasteraccesstable AS SELECT * FROM DocumentMasterAccessTable;

-- One role and user to log in with (ADMIN / acme; pwd holds Login's encrypted form)
INSERT IGNORE INTO RoleMst VALUES (1, 'Administrator', 1, 0);
INSERT IGNORE INTO UserMst VALUES (1, 1, 'ADMIN', '`ana%&''()*+,-./01234', 1, 0);
