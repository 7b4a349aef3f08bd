CREATE DATABASE IF NOT EXISTS Images; USE Images;

-- 014 Infinity App Scanner, image database (the name the code gives it): each page's file as a blob
CREATE TABLE IF NOT EXISTS ScanDocuments (
  OwnCode INT NOT NULL PRIMARY KEY,
  description VARCHAR(100),
  scanimage LONGBLOB,
  fileextension VARCHAR(10),
  documentowncode INT,
  scandate INT,
  scantime VARCHAR(20),
  docdate INT,
  series VARCHAR(20),
  docno INT,
  finacialyear VARCHAR(20),
  pageno INT,
  usercode INT,
  filename VARCHAR(100)
);
