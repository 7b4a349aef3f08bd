-- DorteNex (006+013): the tables its SQL names, plainest form, columns as the SQL uses them.
-- The host hands the connection string in; runs and tests use this database.
CREATE DATABASE IF NOT EXISTS dortenex;
USE dortenex;

-- API end points, keys and tokens, one row per API (OwnCode 51, 61, 69, 71, 96, 101).
CREATE TABLE IF NOT EXISTS APISettings (
  CompCode INT NOT NULL DEFAULT 1,
  OwnCode INT NOT NULL,
  EndPoint VARCHAR(255) NOT NULL DEFAULT '',
  APIKey1 TEXT,
  APIKey2 TEXT,
  APIKey3 TEXT,
  APIKey4 TEXT,
  TokenExpiryDate VARCHAR(50) NOT NULL DEFAULT '',
  TokenExpiryTime VARCHAR(50) NOT NULL DEFAULT '',
  HeaderKey1 VARCHAR(255) NOT NULL DEFAULT '',
  HeaderKey2 VARCHAR(255) NOT NULL DEFAULT '',
  HeaderKey3 VARCHAR(255) NOT NULL DEFAULT '',
  HeaderKey4 VARCHAR(255) NOT NULL DEFAULT '',
  HeaderKey5 VARCHAR(255) NOT NULL DEFAULT '',
  HeaderVal5 VARCHAR(255) NOT NULL DEFAULT '',
  HeaderKey6 VARCHAR(255) NOT NULL DEFAULT '',
  HeaderVal6 VARCHAR(255) NOT NULL DEFAULT '',
  HeaderKey7 VARCHAR(255) NOT NULL DEFAULT ''
);

-- One row per API call (StoreApiHistory, SellatoLoyalty); Apiowncode numbers them.
CREATE TABLE IF NOT EXISTS APIRequestTable (
  Apiowncode INT AUTO_INCREMENT PRIMARY KEY,
  Compcode VARCHAR(20) NOT NULL DEFAULT '',
  RequestJson MEDIUMTEXT,
  ResponseJson MEDIUMTEXT,
  Response MEDIUMTEXT,
  Exception MEDIUMTEXT,
  DateTime VARCHAR(30) NOT NULL DEFAULT '',
  ApiModule VARCHAR(100) NOT NULL DEFAULT ''
);

-- E-invoice results: INVOICEACTION 0 pending, 1 generated, 2 cancelled.
CREATE TABLE IF NOT EXISTS EInvoiceTable (
  COMPCODE INT NOT NULL,
  DOCUMENTOWNCODE BIGINT NOT NULL,
  INVOICEACTION INT NOT NULL DEFAULT 0,
  ACKNO VARCHAR(50),
  ACKDT VARCHAR(50),
  IRN VARCHAR(100),
  SIGNEDINVOICE MEDIUMTEXT,
  SIGNEDQRCODE MEDIUMTEXT,
  STATUS VARCHAR(50),
  ERRORCODE VARCHAR(50),
  ERRORMESSAGE TEXT,
  INFODTLS TEXT,
  RESPONCESTRING MEDIUMTEXT,
  USEDAPPKEY TEXT,
  USEDPASSWORD TEXT,
  USEDPUBLICKEY TEXT,
  USEDSEK TEXT,
  USEDDECRYPTEDSEK TEXT,
  USEDREQUESTSTRING MEDIUMTEXT,
  CancelFlag INT NOT NULL DEFAULT 0,
  CancelDateTime VARCHAR(50)
);

-- E-way bill of a document: transport details in, bill number and dates back.
CREATE TABLE IF NOT EXISTS EWayBillDetails (
  compcode INT NOT NULL,
  DocumentOwnCode BIGINT NOT NULL,
  supplyType VARCHAR(10) NOT NULL DEFAULT '',
  subSupplyType VARCHAR(10) NOT NULL DEFAULT '',
  subSupplyDesc VARCHAR(100) NOT NULL DEFAULT '',
  transporterId VARCHAR(30) NOT NULL DEFAULT '',
  transporterName VARCHAR(100) NOT NULL DEFAULT '',
  transDocNo VARCHAR(30) NOT NULL DEFAULT '',
  transMode VARCHAR(10) NOT NULL DEFAULT '',
  transDistance VARCHAR(10) NOT NULL DEFAULT '',
  transDocDate VARCHAR(20) NOT NULL DEFAULT '',
  vehicleNo VARCHAR(20) NOT NULL DEFAULT '',
  vehicleType VARCHAR(10) NOT NULL DEFAULT '',
  StatusFlag INT NOT NULL DEFAULT 0,
  ACTION VARCHAR(5) NOT NULL DEFAULT '',
  ewayBillNo VARCHAR(30),
  ewayBillDate VARCHAR(30),
  validUpto VARCHAR(30),
  cancelDate VARCHAR(30),
  alert TEXT
);

-- Documents (invoices, returns...): docdate counts days from 1800-12-28.
CREATE TABLE IF NOT EXISTS DocumentMainTable (
  compcode INT NOT NULL,
  owncode BIGINT NOT NULL,
  DocumentTypeCode INT NOT NULL DEFAULT 0,
  series VARCHAR(20) NOT NULL DEFAULT '',
  docno VARCHAR(20) NOT NULL DEFAULT '',
  docdate INT NOT NULL DEFAULT 0,
  nepalidate VARCHAR(20) NOT NULL DEFAULT '',
  PersonCode INT NOT NULL DEFAULT 0,
  OurGstCode INT NOT NULL DEFAULT 0,
  PartyGstCode INT NOT NULL DEFAULT 0,
  netamount DECIMAL(18,2) NOT NULL DEFAULT 0,
  advanceamount DECIMAL(18,2) NOT NULL DEFAULT 0,
  urdamount DECIMAL(18,2) NOT NULL DEFAULT 0,
  ExchangeAmountTotal DECIMAL(18,2) NOT NULL DEFAULT 0,
  PRIMARY KEY (compcode, owncode)
);

-- Item lines of a document (inventorySubType 1).
CREATE TABLE IF NOT EXISTS InventoryTable (
  compcode INT NOT NULL,
  documentowncode BIGINT NOT NULL,
  inventorySubType INT NOT NULL DEFAULT 1,
  DocumentNo VARCHAR(30) NOT NULL DEFAULT '',
  itemcode INT NOT NULL DEFAULT 0,
  HsnCode INT NOT NULL DEFAULT 0,
  HsnCodeLabour INT NOT NULL DEFAULT 0,
  qty1 DECIMAL(18,3) NOT NULL DEFAULT 0,
  qty2 DECIMAL(18,3) NOT NULL DEFAULT 0,
  rate DECIMAL(18,2) NOT NULL DEFAULT 0,
  Amount DECIMAL(18,2) NOT NULL DEFAULT 0,
  StudedAmount DECIMAL(18,2) NOT NULL DEFAULT 0,
  StudedDiscount DECIMAL(18,2) NOT NULL DEFAULT 0,
  MultiMetalAmount DECIMAL(18,2) NOT NULL DEFAULT 0,
  AddonCharges DECIMAL(18,2) NOT NULL DEFAULT 0,
  VatAddOnCharges DECIMAL(18,2) NOT NULL DEFAULT 0,
  addlessamount DECIMAL(18,2) NOT NULL DEFAULT 0,
  bottomdiscount DECIMAL(18,2) NOT NULL DEFAULT 0,
  vatamount DECIMAL(18,2) NOT NULL DEFAULT 0,
  cgstper DECIMAL(8,2) NOT NULL DEFAULT 0,
  sgstper DECIMAL(8,2) NOT NULL DEFAULT 0,
  igstper DECIMAL(8,2) NOT NULL DEFAULT 0,
  cessper DECIMAL(8,2) NOT NULL DEFAULT 0,
  cgstamt DECIMAL(18,2) NOT NULL DEFAULT 0,
  sgstamt DECIMAL(18,2) NOT NULL DEFAULT 0,
  igstamt DECIMAL(18,2) NOT NULL DEFAULT 0,
  cessamt DECIMAL(18,2) NOT NULL DEFAULT 0,
  TaxableAmountLabour DECIMAL(18,2) NOT NULL DEFAULT 0,
  cgstperLabour DECIMAL(8,2) NOT NULL DEFAULT 0,
  sgstperLabour DECIMAL(8,2) NOT NULL DEFAULT 0,
  igstperLabour DECIMAL(8,2) NOT NULL DEFAULT 0,
  cGstAmtLabour DECIMAL(18,2) NOT NULL DEFAULT 0,
  sGstAmtLabour DECIMAL(18,2) NOT NULL DEFAULT 0,
  iGstAmtLabour DECIMAL(18,2) NOT NULL DEFAULT 0
);

-- Masters (mastertype: 3 company, 5 item, 6 account, 7 customer...).
CREATE TABLE IF NOT EXISTS PrimeMasters (
  compcode INT NOT NULL,
  mastertype INT NOT NULL,
  mastercode INT NOT NULL,
  Description VARCHAR(255) NOT NULL DEFAULT '',
  PRIMARY KEY (compcode, mastertype, mastercode)
);

-- Numbered fields of a master (GSTIN, state, API user, public key...).
CREATE TABLE IF NOT EXISTS PrimeMasterDetails (
  compcode INT NOT NULL,
  mastertype INT NOT NULL,
  mastercode INT NOT NULL,
  FieldNo INT NOT NULL,
  FieldValue TEXT,
  PRIMARY KEY (compcode, mastertype, mastercode, FieldNo)
);

CREATE TABLE IF NOT EXISTS SecondaryMasterDetails (
  compcode INT NOT NULL,
  mastertype INT NOT NULL,
  mastercode INT NOT NULL,
  FieldNo INT NOT NULL,
  FieldValue TEXT,
  PRIMARY KEY (compcode, mastertype, mastercode, FieldNo)
);

-- Account lines of a document.
CREATE TABLE IF NOT EXISTS AccountsTable (
  compcode INT NOT NULL,
  owncode BIGINT NOT NULL,
  documentowncode BIGINT NOT NULL,
  GSTApplicable INT NOT NULL DEFAULT 0,
  Amount DECIMAL(18,2) NOT NULL DEFAULT 0
);

-- GST details of an account line.
CREATE TABLE IF NOT EXISTS UpdateGSTFormTable (
  compcode INT NOT NULL,
  accountowncode BIGINT NOT NULL,
  TransactionTypeCode INT NOT NULL DEFAULT 0,
  PartyAccCode INT NOT NULL DEFAULT 0,
  PartyGstCode INT NOT NULL DEFAULT 0,
  OurGstCode INT NOT NULL DEFAULT 0,
  HSNCode INT NOT NULL DEFAULT 0,
  UQCCode INT NOT NULL DEFAULT 0,
  UQCqty DECIMAL(18,3) NOT NULL DEFAULT 0,
  Taxableamount DECIMAL(18,2) NOT NULL DEFAULT 0,
  TotalAmount DECIMAL(18,2) NOT NULL DEFAULT 0,
  cgstper DECIMAL(8,2) NOT NULL DEFAULT 0,
  sgstper DECIMAL(8,2) NOT NULL DEFAULT 0,
  igstper DECIMAL(8,2) NOT NULL DEFAULT 0,
  cessper DECIMAL(8,2) NOT NULL DEFAULT 0,
  cgstamount DECIMAL(18,2) NOT NULL DEFAULT 0,
  sgstamount DECIMAL(18,2) NOT NULL DEFAULT 0,
  igstamount DECIMAL(18,2) NOT NULL DEFAULT 0,
  cessamount DECIMAL(18,2) NOT NULL DEFAULT 0
);

-- Payment lines of a document sent to a card terminal (PineLab, WorldLine).
CREATE TABLE IF NOT EXISTS AccPaymentDetails (
  compcode INT NOT NULL,
  documentowncode BIGINT NOT NULL,
  paymenttype VARCHAR(20) NOT NULL DEFAULT '',
  UrnNo VARCHAR(100),
  GateWayResponse MEDIUMTEXT
);

-- Broadcast messages fetched by BroadCastApi.BroadCastMsg; AllowToMarkAsRead 'Y' once read.
CREATE TABLE IF NOT EXISTS BroadcastDetailsTable (
  Id INT PRIMARY KEY,
  CustomerCode INT NOT NULL DEFAULT 0,
  RoleCode INT NOT NULL DEFAULT 0,
  MsgTarget INT NOT NULL DEFAULT 0,
  MsgTitle VARCHAR(255) NOT NULL DEFAULT '',
  MsgDescription TEXT,
  UrlLink VARCHAR(255) NOT NULL DEFAULT '',
  UrlButtonText VARCHAR(100) NOT NULL DEFAULT '',
  DateFrom VARCHAR(30) NOT NULL DEFAULT '',
  ToDate VARCHAR(30) NOT NULL DEFAULT '',
  Active INT NOT NULL DEFAULT 0,
  MsgDescMarathi TEXT,
  MsgDescHindi TEXT,
  MsgDescKannada TEXT,
  MsgDescGujarathi TEXT,
  AllowToMarkAsRead VARCHAR(1)
);

-- Nepali (BS) date of each AD date, AD as dd/MM/yyyy, BS as yyyy-m-d.
CREATE TABLE IF NOT EXISTS BS_AD_DATES (
  AD VARCHAR(10) PRIMARY KEY,
  BS VARCHAR(10) NOT NULL
);
