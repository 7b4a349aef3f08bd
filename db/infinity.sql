CREATE DATABASE IF NOT EXISTS infinity; USE infinity;

-- 014 Infinity App Scanner, main database: one row per scanned page (dates are days from 28/12/1800)
CREATE TABLE IF NOT EXISTS ScanDocuments (
  OwnCode INT NOT NULL PRIMARY KEY,
  Description VARCHAR(100),
  documentowncode INT,
  creationdate INT,
  creationtime VARCHAR(20),
  finacialyear VARCHAR(20),
  usercode INT,
  pageno INT,
  compcode INT,
  filename VARCHAR(100)
);

-- 016 BasicClasses: Company (MasterType 3: fields 20/30 address, 40/50 year from/to as day counts)
-- and Settings (MasterType 2: field 700 is the folder that holds Documents/)
CREATE TABLE IF NOT EXISTS PrimeMasters (
  compcode INT,
  MasterType INT,
  MasterCode INT,
  Description VARCHAR(100),
  PRIMARY KEY (compcode, MasterType, MasterCode)
);
CREATE TABLE IF NOT EXISTS PrimeMasterDetails (
  compcode INT,
  MasterType INT,
  MasterCode INT,
  FieldNo INT,
  FieldValue VARCHAR(255),
  PRIMARY KEY (compcode, MasterType, MasterCode, FieldNo)
);

-- Company 1, year 01/04/2024 to 31/03/2025; documents kept under /tmp/AcmeInfinity
INSERT IGNORE INTO PrimeMasters VALUES (1, 3, 1, 'Acme Infinity');
INSERT IGNORE INTO PrimeMasterDetails VALUES (1, 3, 1, 20, 'Main Road'), (1, 3, 1, 30, 'City'),
  (1, 3, 1, 40, '81544'), (1, 3, 1, 50, '81908'), (1, 2, 1, 700, '/tmp/AcmeInfinity');
