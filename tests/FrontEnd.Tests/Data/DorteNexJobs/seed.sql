-- Rows for DorteNex's e-invoice, e-way bill, IRD and card-terminal jobs, dated today.
-- Set @base to the stand-in's address first (default http://127.0.0.1:8085). Owncode 51 holds the Sellato
-- GSP and 61 the e-invoice IRP; switch them for the e-way bill API, Insight or Nepal's IRD (see the test file).
SET @base = IFNULL(@base, 'http://127.0.0.1:8085');
SET @today = DATEDIFF(CURDATE(), '1800-12-28');

INSERT INTO PrimeMasters (compcode, mastertype, mastercode, Description) VALUES
 (1, 3, 1, 'ACME JEWELLERS PUNE'), (1, 7, 501, 'Bhavya Traders'), (1, 7, 502, 'Walk-in Customer'), (1, 5, 601, 'Gold ring 22K'), (1, 5, 602, 'Silver chain');

-- 3: company; 7: customers; 155/143: our GST registration (10 state, 20 GSTIN, 30 state code, 40 name,
-- 50 client id, 60 API user, 70 password, 80 public key, 90 client secret); 157/144: HSN; 5: item (unit).
INSERT INTO PrimeMasterDetails (compcode, mastertype, mastercode, FieldNo, FieldValue) VALUES
 (1, 3, 1, 20, 'Acme House, 12 FC Road'), (1, 3, 1, 30, 'Pune 411004'), (1, 3, 1, 60, '600012345'),
 (1, 7, 501, 10, 'BHAVYA TRADERS'), (1, 7, 501, 90, '9800000001'), (1, 7, 501, 40, 'Shanti Bhavan'), (1, 7, 501, 50, 'Linking Road'), (1, 7, 501, 70, '400050'), (1, 7, 501, 200, '300045678'),
 (1, 7, 502, 10, 'WALK-IN CUSTOMER'), (1, 7, 502, 90, '9800000002'), (1, 7, 502, 40, 'Camp'), (1, 7, 502, 50, 'Pune'), (1, 7, 502, 70, '411001'),
 (1, 155, 11, 10, 'MAHARASHTRA'), (1, 155, 11, 20, '27AAACA1234A1ZK'), (1, 155, 11, 30, '27'), (1, 155, 11, 40, 'ACME JEWELLERS PRIVATE LIMITED'),
 (1, 155, 11, 50, 'ACMEDEMOCLIENT'), (1, 155, 11, 60, 'acme_api'), (1, 155, 11, 70, 'Acme@123'), (1, 155, 11, 80, ''), (1, 155, 11, 90, 'acme-secret'),
 (1, 143, 11, 10, 'MAHARASHTRA'), (1, 143, 11, 20, '27AAACA1234A1ZK'), (1, 143, 11, 30, '27'), (1, 143, 11, 40, 'ACME JEWELLERS PRIVATE LIMITED'),
 (1, 143, 11, 50, 'ACMEDEMOCLIENT'), (1, 143, 11, 60, 'acme_api'), (1, 143, 11, 70, 'Acme@123'), (1, 143, 11, 80, ''), (1, 143, 11, 90, 'acme-secret'),
 (1, 157, 1, 10, 'Gold jewellery'), (1, 157, 1, 20, '711319'), (1, 157, 1, 120, 'Goods'),
 (1, 144, 1, 10, 'Gold jewellery'), (1, 144, 1, 20, '711319'), (1, 144, 1, 120, 'Goods'),
 (1, 5, 601, 870, '1'), (1, 5, 601, 1060, '1'), (1, 5, 602, 870, '1');

-- 158/146: the party's GST registration (20 state code, 50 GSTIN; party 22 has none); 160/149: units.
INSERT INTO SecondaryMasterDetails (compcode, mastertype, mastercode, FieldNo, FieldValue) VALUES
 (1, 158, 21, 20, '27'), (1, 158, 21, 50, '27AABCB5678B1ZS'), (1, 158, 22, 20, '27'), (1, 158, 22, 50, ''),
 (1, 146, 21, 20, '27'), (1, 146, 21, 50, '27AABCB5678B1ZS'), (1, 146, 22, 20, '27'), (1, 146, 22, 50, ''),
 (1, 160, 1, 10, 'GMS'), (1, 160, 1, 20, 'GMS'), (1, 149, 1, 20, 'GMS');

-- 1001 and 1003 sales invoices to Bhavya Traders (1004: two items), 1002 the same to a customer without GSTIN;
-- 2001 a Nepal VAT bill, 2002 its sales return.
INSERT INTO DocumentMainTable (compcode, owncode, DocumentTypeCode, series, docno, docdate, nepalidate, PersonCode, OurGstCode, PartyGstCode, netamount) VALUES
 (1, 1001, 4, 'SI', '101', @today, '', 501, 11, 21, 10300), (1, 1004, 4, 'SI', '104', @today, '', 501, 11, 21, 15450), (1, 1002, 4, 'SI', '102', @today, '', 502, 11, 22, 10300), (1, 1003, 4, 'SI', '103', @today, '', 501, 11, 21, 10300),
 (1, 2001, 5, 'NB', '201', @today, '2081-4-15', 501, 0, 0, 11300), (1, 2002, 28, 'NR', '201', @today, '2081-4-16', 501, 0, 0, 11300);

INSERT INTO InventoryTable (compcode, documentowncode, DocumentNo, itemcode, HsnCode, qty1, qty2, rate, Amount, cgstper, sgstper, cgstamt, sgstamt, vatamount) VALUES
 (1, 1001, '', 601, 1, 10, 10, 1000, 10000, 1.5, 1.5, 150, 150, 0), (1, 1004, '', 601, 1, 10, 10, 1000, 10000, 1.5, 1.5, 150, 150, 0), (1, 1004, '', 602, 1, 50, 50, 100, 5000, 1.5, 1.5, 75, 75, 0),
 (1, 1002, '', 601, 1, 10, 10, 1000, 10000, 1.5, 1.5, 150, 150, 0), (1, 1003, '', 601, 1, 10, 10, 1000, 10000, 1.5, 1.5, 150, 150, 0),
 (1, 2001, '', 601, 1, 1, 1, 10000, 10000, 0, 0, 0, 0, 1300), (1, 2002, 'NB201', 601, 1, 1, 1, 10000, 10000, 0, 0, 0, 0, 1300);

INSERT INTO EWayBillDetails (compcode, DocumentOwnCode, supplyType, subSupplyType, transporterId, transporterName, transDocNo, transMode, transDistance, transDocDate, vehicleNo, vehicleType) VALUES
 (1, 1001, 'O', '1', '27AABCB5678B1ZS', 'Speed Logistics', 'LR-101', '1', '150', DATE_FORMAT(CURDATE(), '%d/%m/%Y'), 'MH12AB1234', 'R'),
 (1, 1004, 'O', '1', '27AABCB5678B1ZS', 'Speed Logistics', 'LR-104', '1', '150', DATE_FORMAT(CURDATE(), '%d/%m/%Y'), 'MH12AB1234', 'R');

INSERT INTO AccPaymentDetails (compcode, documentowncode, paymenttype) VALUES (1, 1001, 'CARD'), (1, 1001, 'WLCARD');
INSERT IGNORE INTO BS_AD_DATES (AD, BS) VALUES (DATE_FORMAT(CURDATE(), '%d/%m/%Y'), '2081-4-15');

-- The APIs (the stand-in's users; tokens expired so that each job logs in first).
INSERT INTO APISettings (OwnCode, EndPoint, TokenExpiryDate, TokenExpiryTime, APIKey1, APIKey2, APIKey3, APIKey4, HeaderKey1, HeaderKey2, HeaderKey3, HeaderKey4, HeaderKey5, HeaderVal5, HeaderKey6, HeaderVal6, HeaderKey7) VALUES
 (61, @base, '2000-01-01 00:00:00', '', '', '', '', '', '/eivital/v1.04/auth', '/eicore/v1.03/Invoice', '/eicore/v1.03/Invoice/Cancel', '/eivital/v1.03/Master/gstin/', '', '', '', '', ''),
 (51, CONCAT(@base, '/sellato'), '2000-01-01 00:00:00', '', '', '', '', '', '/einv/auth', '/einv/generate', '/einv/cancel', '/einv/gstin', 'Bearer acme-gsp', '', 'acme-xkey', '', ''),
 (69, CONCAT(@base, '/retail'), '', '', '', '', '', '', '/saleType4', '/statusCheckType4?urn=', '', '', '', '', '', '', ''),
 (96, CONCAT(@base, '/API/CloudBasedIntegration/V1'), '', '', '', '', '', '', '/UploadBilledTransaction', '/GetCloudBasedTxnStatus', '/CancelTransaction', '', '', '', '', '', ''),
 (101, CONCAT(@base, '/gsthero'), '2000-01-01 00:00:00', '2000-01-01 00:00:00', '', '', '', '', CONCAT(@base, '/gsthero/oauth/token'), '/ewb/auth', '/ewb/genewaybill', '/ewb/canewb', 'acme_hero', 'Hero@123', 'acme_ewb', 'Ewb@123', 'YWNtZWhlcm86aGVyby1zZWNyZXQ=');
