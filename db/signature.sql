-- 005 SignatureApp (SignForm): the host hands the database names in (DatabaseName for
-- SignatureTable, ProgramDatabaseName for UserMst); runs set both to `signature`.
CREATE DATABASE IF NOT EXISTS signature; USE signature;
CREATE TABLE IF NOT EXISTS SignatureTable (
  DocumentOwnCode INT NOT NULL PRIMARY KEY,
  PersonNameA VARCHAR(100),
  SignatureA BLOB,
  SignatureFileNameA VARCHAR(100),
  ImageFileNameA VARCHAR(100),
  PersonNameB VARCHAR(100),
  SignatureB BLOB,
  SignatureFileNameB VARCHAR(100),
  ImageFileNameB VARCHAR(100),
  CreationDate INT,
  CreationTime INT,
  UserCode INT,
  ModifiedDate INT,
  ModifiedTime INT,
  ModifiedUserCode INT
);
CREATE TABLE IF NOT EXISTS UserMst (
  UserCode INT NOT NULL PRIMARY KEY,
  Login VARCHAR(50)
);
