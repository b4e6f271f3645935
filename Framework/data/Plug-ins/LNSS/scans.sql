-- The sample scans database. CreatedOn holds OLE automation day numbers (days since 1899-12-30), as Access keeps dates.
CREATE TABLE Scans (Session TEXT PRIMARY KEY, ScanTarget TEXT, Profile TEXT, CreatedOn DATETIME, ScansEnded INTEGER);
INSERT INTO Scans VALUES ('S-0001', '192.168.10.5', 'Full scan', 46000.375, 1);
INSERT INTO Scans VALUES ('S-0002', 'mailserver', 'Full scan', 46001.5, 1);
INSERT INTO Scans VALUES ('S-0003', '192.168.10.5', 'Quick scan', 46003.25, 1);
INSERT INTO Scans VALUES ('S-0004', 'fileserver', 'Shares and users', 46007.625, 0);
INSERT INTO Scans VALUES ('S-0005', 'mailserver', 'Quick scan', 46010.4, 1);
INSERT INTO Scans VALUES ('S-0006', 'fileserver', 'Full scan', 46012.7, 1);
