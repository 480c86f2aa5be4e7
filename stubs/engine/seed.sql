-- Seed of the engine's stand-in: a schema and a few rows for each table that the program reads. Names
-- that the program gives only through its hidden string store are those placeholder numbers.

-- The periods of the engine (ReadRecords, and the session's current period).
CREATE TABLE Periods (Id INTEGER PRIMARY KEY, Start DATE, End DATE, Kind INTEGER, Name TEXT);
INSERT INTO Periods VALUES (2024, '2024-01-01', '2024-12-31', 1, '2024');
INSERT INTO Periods VALUES (2025, '2025-01-01', '2025-12-31', 1, '2025');
INSERT INTO Periods VALUES (2026, '2026-01-01', '2026-12-31', 1, '2026');
INSERT INTO Periods VALUES (2027, '2027-01-01', '2099-12-31', 1, '2027');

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

-- Issued and cash-desk documents (ReportGenerator.LoadAccountDocuments). Rows that the condition
-- lets through hold their period's year, so the loader's later InfoModuleYear = 0 check keeps none.
CREATE TABLE vwFA_Invoices (InfoModuleYear INTEGER, InfoModuleType TEXT, CashDocType_ID INTEGER,
    Type INTEGER, FullRegisterAmounts DECIMAL, TransferTo_ID INTEGER, TransferType TEXT,
    CisloDokladu TEXT, Datum DATE, Popis TEXT, "Měna" TEXT, RegTotalTotalValue DECIMAL, TotalTotalValue DECIMAL);
INSERT INTO vwFA_Invoices VALUES (2025, 'SalesInvoice', 11, 1, 0, 11, 'SalesInvoice', 'FA-2025-1', '2025-04-01', 'Faktura', '', 500, 500);
INSERT INTO vwFA_Invoices VALUES (2025, 'SalesInvoice', 11, 2, 0, 11, 'SalesInvoice', 'FA-2025-2', '2025-04-02', 'Typ 2', '', 60, 60);
INSERT INTO vwFA_Invoices VALUES (2026, 'SalesInvoice', 12, 1, 0, 11, 'SalesInvoice', 'FA-2026-1', '2026-04-03', 'Jiný druh', '', 70, 70);
CREATE TABLE vwFA_OutInvCashDocs (InfoModuleYear INTEGER, InfoModuleType TEXT, CashDocType_ID INTEGER,
    Type INTEGER, FullRegisterAmounts DECIMAL, TransferTo_ID INTEGER, TransferType TEXT,
    CisloDokladu TEXT, Datum DATE, Popis TEXT, "Měna" TEXT, RegTotalTotalValue DECIMAL, TotalTotalValue DECIMAL);
INSERT INTO vwFA_OutInvCashDocs VALUES (2026, 'SalesOrder', 11, 1, 10, 11, 'SalesOrder', 'PO-2026-1', '2026-06-01', 'Pokladna', 'EUR', 250, 10);
INSERT INTO vwFA_OutInvCashDocs VALUES (2026, NULL, 11, 1, 10, 11, 'SalesOrder', 'PO-2026-2', '2026-06-02', 'Bez druhu', '', 30, 30);
INSERT INTO vwFA_OutInvCashDocs VALUES (2026, 'SalesOrder', 11, 1, 10, 12, 'SalesOrder', 'PO-2026-3', '2026-06-03', 'Převod jinam', '', 40, 40);

-- Issued documents by client (ReportGenerator.LoadSalesDocuments).
CREATE TABLE vwFA_InfoClients (InfoModuleYear INTEGER, InfoModuleType TEXT,
    InfoFirstTransferModuleId INTEGER, InfoModuleId INTEGER, InfoModuleName TEXT, RoleClientName TEXT,
    "Měna" TEXT, Datum DATE, RegCelkem DECIMAL, CelkemVal DECIMAL);
INSERT INTO vwFA_InfoClients VALUES (2024, 'SalesInvoice', 30, 30, 'FV-2024-9', 'Starý rok', '', '2024-10-10', 90, 90);
INSERT INTO vwFA_InfoClients VALUES (2025, 'SalesInvoice', 31, 31, 'FV-2025-1', 'Alfa s.r.o.', '', '2025-05-10', 2420.004, 0);
INSERT INTO vwFA_InfoClients VALUES (2025, 'SalesInvoice', 32, 33, 'FV-2025-2', 'Přeúčtováno', '', '2025-05-11', 70, 70);
INSERT INTO vwFA_InfoClients VALUES (2025, 'SalesInvoice', 34, 34, '', 'Bez čísla', '', '2025-05-12', 80, 80);
INSERT INTO vwFA_InfoClients VALUES (2026, 'SalesOrder', 35, 35, 'OP-2026-1', 'Beta a.s.', 'EUR', '2026-02-02', 5000, 200.5);
INSERT INTO vwFA_InfoClients VALUES (2026, 'SalesProformaInvoice', 36, 36, 'ZV-2026-1', 'Gama v.o.s.', '', '2026-03-03', 150, 0);

-- Open documents (ReportController's receivables and aging loads): receiver, company, document,
-- issue and due dates, amount owed, amount left to prescribe, the two exclusion flags, payment
-- details, the reminders' sort key and whether a reminder was sent.
CREATE TABLE Pohledavky (PrijemceNazev INTEGER, NazevFirmy TEXT, BankSpojeniCastka_DM_1 TEXT,
    DatumVystaveni DATE, PotrebaRozhodnoutDatum DATE, BankSpojeniCastkaPlatby_DM DECIMAL,
    ZbyvaPredepsatUhraditCelkem_DM DECIMAL, PrimarniNabidkaMS BOOLEAN, BankSpojeniOverenoIS BOOLEAN,
    BankSpojeniVS TEXT, BankSpojeniUcet TEXT, BankSpojeniCastkaPlatbyMena TEXT,
    PodminkovanaPolozkaPorovnavani TEXT, UpominkaOdeslana BOOLEAN);
INSERT INTO Pohledavky VALUES (101, 'Alfa s.r.o.', 'FV-1', '2026-05-01', '2026-06-20', 1000, 1200, 0, 0, '2601', '123/0100', '', 'A1', 0);
INSERT INTO Pohledavky VALUES (101, 'Alfa s.r.o.', 'FV-2', '2026-04-01', '2026-05-15', 500, 200, 0, 0, '2602', '123/0100', 'EUR', 'A2', 1);
INSERT INTO Pohledavky VALUES (102, 'Beta a.s.', 'FV-3', '2026-01-10', '2026-02-01', 750, 750, 0, 0, '2603', '456/0300', '', 'B1', 0);
INSERT INTO Pohledavky VALUES (0, 'Neznámý odběratel', 'FV-4', '2026-03-01', '2026-03-31', 300, 300, 0, 0, '2604', '', '', 'C1', 0);
INSERT INTO Pohledavky VALUES (103, 'Gama v.o.s.', 'FV-5', '2026-06-01', '2099-01-01', 400, 400, 0, 0, '2605', '789/0800', '', 'D1', 0);
INSERT INTO Pohledavky VALUES (104, 'Delta spol.', 'FV-6', '2026-02-01', '2026-05-31', 600, 600, 1, 0, '2606', '', '', 'E1', 0);
INSERT INTO Pohledavky VALUES (105, 'Epsilon', 'FV-7', '2026-02-01', '2026-05-30', 800, 800, 0, 1, '2607', '', 'USD', 'F1', 0);
INSERT INTO Pohledavky VALUES (102, 'Beta a.s.', 'FV-8', '2026-07-15', '2026-08-01', 900, 900, 0, 0, '2608', '456/0300', '', 'B2', 0);
INSERT INTO Pohledavky VALUES (106, 'Zeta', 'FV-9', '2026-01-01', '2026-01-31', 0, 0, 0, 0, '2609', '', '', 'G1', 0);
INSERT INTO Pohledavky VALUES (107, 'Eta', 'FV-10', '2026-03-03', '2026-04-01', 20, 20, 0, 0, '2610', '', '', 'H1', 0);

-- Stored user settings by period (the status texts of the receivables and reminder reports).
CREATE TABLE FormMain (PouzivatelskaAplikaceID INTEGER, KlicAPoradi TEXT, KdoVlozil TEXT, Splatnost DATE);
INSERT INTO FormMain VALUES (2026, 'FormMain/PosledniDatumSplatnosti', 'na stitku=UzivatelskeNastaveni', '2026-06-15');
INSERT INTO FormMain VALUES (2026, 'FormMain/PosledniDatumSplatnosti', 'na strance=FormMain.aspx?id=1', '2026-06-20');
INSERT INTO FormMain VALUES (2026, 'FormMain/Jiny', 'na stitku=UzivatelskeNastaveni', '2026-11-30');
INSERT INTO FormMain VALUES (2025, 'FormMain/PosledniDatumSplatnosti', 'na stitku=UzivatelskeNastaveni', '2025-12-31');

-- Composite models: a query that names one reads from its Source, tables joined under aliases,
-- and its conditions join them. The reminders' invoice date (ReminderBuilder, DotazKohoPlatime)
-- is the newest invoice that a template of the period was issued from.
CREATE TABLE Models (Name TEXT PRIMARY KEY, Source TEXT);
INSERT INTO Models VALUES ('MMHOTOVECPODNIKY_ZAKL_VZORFAKTURY', 'VzoryFaktur AS x, Faktury AS lfaktura_1');
CREATE TABLE VzoryFaktur (PouzivatelskaAplikaceID INTEGER, Faktura_1 INTEGER);
INSERT INTO VzoryFaktur VALUES (2026, 1), (2026, 2), (2025, 3);
CREATE TABLE Faktury (ID INTEGER, Faktury_1 DATE);
INSERT INTO Faktury VALUES (1, '2026-09-01'), (2, '2026-11-15'), (3, '2025-12-31'), (4, '2026-12-01');

-- The ledger's records (the aging report's summary sums the column -798626696 of them).
CREATE TABLE "-798626724" ("-798626696" DATE);

-- Documents by date (ReportController.LoadPeriod, for the Import and Settings reports): the list
-- type (1 to 7, as DocumentKind) and the kind code (JVP, IV, LPP, DOP, RVP, PP) of each.
CREATE TABLE Doklady (Datum DATE, Cislo TEXT, Popis TEXT, TypSeznamu INTEGER, Druh TEXT, Castka DECIMAL, Mena TEXT);
INSERT INTO Doklady VALUES ('2025-12-30', 'D-0', 'Loňský doklad', 2, 'IV', 100, '');
INSERT INTO Doklady VALUES ('2026-01-15', 'D-1', 'Faktura vydaná', 1, 'JVP', 1000, 'CZK');
INSERT INTO Doklady VALUES ('2026-02-10', 'D-2', 'Faktura přijatá', 2, 'IV', 500, '');
INSERT INTO Doklady VALUES ('2026-02-20', 'D-3', 'Záloha', 3, 'LPP', 250, 'EUR');
INSERT INTO Doklady VALUES ('2026-04-05', 'D-4', 'Dobropis', 4, 'DOP', -120, '');
INSERT INTO Doklady VALUES ('2026-05-01', 'D-5', 'Objednávka', 5, 'RVP', 80, '');
INSERT INTO Doklady VALUES ('2026-07-07', 'D-6', 'Převod', 6, 'PP', 60, '');
INSERT INTO Doklady VALUES ('2026-10-10', 'D-7', 'Pokladní příjem', 7, 'PP', 40, '');
INSERT INTO Doklady VALUES ('2026-12-01', 'D-8', 'Pokladní výdej', 7, 'JVP', 15, '');
INSERT INTO Doklady VALUES ('2027-01-02', 'D-9', 'Příští rok', 2, 'IV', 999, '');

-- Ledger categories (LedgerSummary): code, name, amount, currency. Its second category reaches
-- the hidden filter of the category lookup.
CREATE TABLE "-798625796" ("-798625813" TEXT, "-798625938" TEXT, "-798626803" DECIMAL, "-798630925" TEXT);
INSERT INTO "-798625796" VALUES ('tr', 'Tržby', 0, '');
INSERT INTO "-798625796" VALUES ('ns', 'Nákup služeb', 0, 'EUR');

-- Recent actions on documents (DocumentListLoader): time, desk, list type, action. The list
-- types are compared with hidden strings, so no row is listed.
CREATE TABLE "-798652378" ("-798652372" TEXT, "-798652347" TEXT, "-798652302" TEXT, "-798652241" TEXT);
INSERT INTO "-798652378" VALUES ('08:15:30', 'uctarna', 'FV', 'Paid');
INSERT INTO "-798652378" VALUES ('09:00:00', 'SKLAD', 'FV', 'Paid');

-- Card movements with product texts, and document groups (SalesReportBuilder). A movement is
-- followed only when its comment equals a hidden string, and the groups are filtered by hidden
-- kinds, so no sale is read.
CREATE TABLE cc_m_miteval (cc_k_karty INTEGER, ce INTEGER, cstrtypdokladu TEXT, cintertypinternihopohybu INTEGER,
    cnintkvyratypdokladu INTEGER, cstrpromennakoment TEXT, mcislokarty INTEGER, mint64karta INTEGER,
    cc_k_miteval INTEGER, cstrtext TEXT, cstrkatalogcis TEXT, cstreancislo TEXT, cstrzkracenikovc TEXT,
    cstrzkracenik TEXT, cintpluminimzaloha TEXT, cstrmjnazev TEXT);
INSERT INTO cc_m_miteval VALUES (2025, 1, 'PR', 1, 0, 'prodej', 7, 70, 7, 'Šroub M6', 'K-7', '8590001', '', 'SR6', '7', 'ks');
INSERT INTO cc_m_miteval VALUES (2026, 1, '', 1, 0, 'prodej', 8, 80, 8, 'Matice M6', 'K-8', '8590002', '', 'MA6', '8', 'ks');
CREATE TABLE cc_m_skupvelko (cc_k_karty INTEGER, cstrzkracenikovc TEXT, ce INTEGER, cstrcisloradkuc TEXT, mnint64docasperado INTEGER);
INSERT INTO cc_m_skupvelko VALUES (2025, 'PR', 1, '1', 70);

-- Received and issued invoices (ReportBuilder): number, flag, state and kind. The kinds are
-- compared with hidden strings, so no invoice is searched.
CREATE TABLE "-798627924" ("-798626741" TEXT, "-798628838" INTEGER, "-798626589" INTEGER, "-798628856" TEXT);
INSERT INTO "-798627924" VALUES ('FP-1', 1, 0, 'FP');
CREATE TABLE "-798627877" ("-798626741" TEXT, "-798628838" INTEGER, "-798626589" INTEGER, "-798628856" TEXT);
INSERT INTO "-798627877" VALUES ('FV-1', 1, 0, 'FV');

-- The engine's users (ConnectionInfo.GetUser), and the two tables that ProfileValidator asks for.
CREATE TABLE Uzivatele (Id INTEGER, Login TEXT);
INSERT INTO Uzivatele VALUES (7, 'ucetni');
CREATE TABLE "-798653560" (Id INTEGER);
CREATE TABLE "-798653487" (Id INTEGER);
