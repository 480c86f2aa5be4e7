-- Seed of the engine's stand-in: a schema and a few rows for each table that a job reads. Names
-- that the program gives only through its hidden string store are those placeholder numbers.

-- The periods of the engine (ReadRecords, and the session's current period).
CREATE TABLE Periods (Id INTEGER PRIMARY KEY, Start DATE, End DATE, Kind INTEGER, Name TEXT);
INSERT INTO Periods VALUES (2024, '2024-01-01', '2024-12-31', 1, '2024');
INSERT INTO Periods VALUES (2025, '2025-01-01', '2025-12-31', 1, '2025');
INSERT INTO Periods VALUES (2026, '2026-01-01', '2026-12-31', 1, '2026');
INSERT INTO Periods VALUES (2027, '2027-01-01', '2027-12-31', 1, '2027');

-- Setting records (SettingsStore).
CREATE TABLE Settings (ModuleName TEXT, RecordPrefix TEXT, ModuleType INTEGER, RecordValue TEXT);
INSERT INTO Settings VALUES ('Sync', 'LastRun', 0, '2026-12-01');

-- Dated periods of a code (PeriodSchedule): code, start, kind, id, slot, amount, name, category.
CREATE TABLE "-798631886" ("-798631927" TEXT, "-798631932" DATE, "-798631903" INTEGER,
    "-798631856" INTEGER, "-798631812" INTEGER, "-798631827" DECIMAL, "-798631726" TEXT,
    "-798631742" INTEGER);
INSERT INTO "-798631886" VALUES ('SLEVY', '2024-07-01', 2, 3, 3, 12.5, 'Věrnostní', 2);
INSERT INTO "-798631886" VALUES ('SLEVY', '2024-01-01', 0, 1, 0, 0, '', 0);
INSERT INTO "-798631886" VALUES ('SLEVY', '2024-03-01', 1, 2, 1, 150, '', 0);
INSERT INTO "-798631886" VALUES ('JINY', '2020-01-01', 1, 9, 0, 0, '', 0);

-- Received documents by period (the Generated report, ReportGenerator.LoadPurchaseDocuments).
CREATE TABLE vwFA_ApChronology (InfoModuleYear INTEGER, InfoModuleType TEXT,
    InfoFirstTransferModuleId INTEGER, InfoModuleId INTEGER, CisloDokladu TEXT, "Měna" TEXT,
    Datum DATE, Popis TEXT, RegCelkem DECIMAL, CelkemVal DECIMAL);
INSERT INTO vwFA_ApChronology VALUES (2024, 'PurchaseInvoice', 1, 1, 'PF-2024-9', '', '2024-11-02', 'Starý rok', 10, 10);
INSERT INTO vwFA_ApChronology VALUES (2025, 'PurchaseInvoice', 11, 11, 'PF-2025-1', '', '2025-03-15', 'Materiál', 1210.505, 0);
INSERT INTO vwFA_ApChronology VALUES (2025, 'PurchaseInvoice', 12, 12, 'PF-2025-2', 'EUR', '2025-06-01', 'Licence', 2500, 99.995);
INSERT INTO vwFA_ApChronology VALUES (2025, 'PurchaseInvoice', 13, 14, 'PF-2025-3', '', '2025-07-01', 'Přeúčtováno', 50, 50);
INSERT INTO vwFA_ApChronology VALUES (2025, 'PurchaseOrder', 15, 15, 'OV-2025-1', '', '2025-02-10', 'Objednávka', 300, 300);
INSERT INTO vwFA_ApChronology VALUES (2025, 'PaymentOrder', 16, 16, '', '', '2025-04-04', 'Bez čísla', 80, 80);
INSERT INTO vwFA_ApChronology VALUES (2026, 'SalesInvoice', 21, 21, 'PD-2026-1', '', '2026-01-20', 'Účtenka', 99.125, 0);
INSERT INTO vwFA_ApChronology VALUES (2026, 'StocktakingDoc', 22, 22, 'IN-2026-1', '', '2026-12-31', 'Inventura', 0, 0);
INSERT INTO vwFA_ApChronology VALUES (2026, 'ReceivedProformaInvoice', 23, 23, 'ZF-2026-1', 'USD', '2026-05-05', 'Záloha', 0, 40);
