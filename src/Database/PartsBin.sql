-- PartsBin database schema and seed rows.
-- Build the shipped database with:
--   rm -f src/PartsBin.db && sqlite3 src/PartsBin.db < src/Database/PartsBin.sql
-- Declared types decide the .NET type a column loads as: INT -> Int32, INTEGER -> Int64,
-- BOOLEAN -> Boolean, DECIMAL -> Decimal, DATETIME -> DateTime, TEXT -> String.
-- Booleans are written into SQL as True/False, which needs SQLite 3.23 or later.
-- No column is NOT NULL: the constraint is carried into the cached DataTables, whose rows are
-- added without every column; DEFAULTs fill what an INSERT leaves out.

PRAGMA foreign_keys = OFF;
BEGIN TRANSACTION;

CREATE TABLE Version (
    MajorVersion INTEGER,
    MinorVersion INTEGER
);

CREATE TABLE Preferences (
    PreferencesId INTEGER PRIMARY KEY AUTOINCREMENT,
    Context TEXT,
    "Key" TEXT,
    "Value" TEXT
);

CREATE TABLE StorageLocation (
    StorageLocationId INTEGER PRIMARY KEY AUTOINCREMENT,
    Location TEXT,
    Description TEXT,
    CanDelete BOOLEAN DEFAULT 1
);

CREATE TABLE Supplier (
    SupplierId INTEGER PRIMARY KEY AUTOINCREMENT,
    Name TEXT,
    Address TEXT,
    WebAddressPrefix TEXT,
    WebAddress TEXT,
    EmailAddress TEXT,
    Phone TEXT,
    PhoneAlt TEXT,
    Fax TEXT,
    Comment TEXT
);

CREATE TABLE Manufacturer (
    ManufacturerId INTEGER PRIMARY KEY AUTOINCREMENT,
    Name TEXT
);

CREATE TABLE ExternalTool (
    ExternalToolId INTEGER PRIMARY KEY AUTOINCREMENT,
    Title TEXT,
    FileExtension TEXT,
    Command TEXT,
    Parameters TEXT
);

CREATE TABLE ExternalWidget (
    ExternalWidgetId INTEGER PRIMARY KEY AUTOINCREMENT,
    Title TEXT,
    WidgetType TEXT,
    Command TEXT,
    Parameters TEXT
);

CREATE TABLE Tag (
    TagId INTEGER PRIMARY KEY AUTOINCREMENT,
    Content TEXT DEFAULT ''
);

CREATE TABLE Part (
    PartId INTEGER PRIMARY KEY AUTOINCREMENT,
    StorageLocationId INTEGER DEFAULT 0,
    Name TEXT,
    Package TEXT,
    Description TEXT,
    CurrentStock INT DEFAULT 0,
    AlertCount INT DEFAULT 0,
    AlertWhenLow BOOLEAN DEFAULT 0,
    CreateDate DATETIME DEFAULT (datetime('now', 'localtime')),
    LastAccessed DATETIME DEFAULT (datetime('now', 'localtime')),
    Comment TEXT,
    Footprint TEXT,
    Manufacturer TEXT,
    ManufacturerPartNumber TEXT,
    IsChecked BOOLEAN DEFAULT 0,
    Filename TEXT
);

CREATE TABLE PartTag (
    PartTagId INTEGER PRIMARY KEY AUTOINCREMENT,
    PartId INTEGER,
    TagId INTEGER
);

CREATE TABLE PartHistory (
    PartHistoryId INTEGER PRIMARY KEY AUTOINCREMENT,
    PartId INTEGER,
    ActionDate DATETIME DEFAULT (datetime('now', 'localtime')),
    Reason TEXT,
    Comment TEXT,
    IsSelected BOOLEAN DEFAULT 0
);

CREATE TABLE PartPricing (
    PriceId INTEGER PRIMARY KEY AUTOINCREMENT,
    PartId INTEGER DEFAULT 0,
    SupplierId INTEGER DEFAULT 0,
    Cost DECIMAL DEFAULT 0,
    LastAccessedDate DATETIME DEFAULT (datetime('now', 'localtime'))
);

CREATE TABLE PriceParameter (
    PriceParameterId INTEGER PRIMARY KEY AUTOINCREMENT,
    PriceId INTEGER,
    Cost DECIMAL DEFAULT 0,
    Count INT DEFAULT 0,
    CostPerUnit DECIMAL DEFAULT 0
);

CREATE TABLE Attachment (
    AttachmentId INTEGER PRIMARY KEY AUTOINCREMENT,
    Filename TEXT,
    Description TEXT,
    AttachmentType TEXT,
    CreateDate DATETIME DEFAULT (datetime('now', 'localtime'))
);

CREATE TABLE PartAttachment (
    PartAttachmentId INTEGER PRIMARY KEY AUTOINCREMENT,
    PartId INTEGER,
    AttachmentId INTEGER
);

CREATE TABLE OrderStatus (
    OrderStatusId INTEGER PRIMARY KEY AUTOINCREMENT,
    Name TEXT,
    CanDelete BOOLEAN DEFAULT 1
);

CREATE TABLE PartOrder (
    OrderId INTEGER PRIMARY KEY AUTOINCREMENT,
    OrderName TEXT,
    SupplierId INTEGER DEFAULT 0,
    OrderStatusId INTEGER DEFAULT 1,
    OrderNumber TEXT,
    PurchaseOrder TEXT,
    InvoiceNumber TEXT,
    Carrier TEXT,
    TrackingNumber TEXT,
    Comment TEXT,
    PartTotal DECIMAL DEFAULT 0,
    ShippingAndHandling DECIMAL DEFAULT 0,
    Taxes DECIMAL DEFAULT 0,
    OrderTotal DECIMAL DEFAULT 0,
    DateOrdered DATETIME,
    DateShipped DATETIME,
    DateCompleted DATETIME,
    IsProcessed BOOLEAN DEFAULT 0,
    UseTaxRate BOOLEAN DEFAULT 1
);

CREATE TABLE OrderPart (
    OrderPartId INTEGER PRIMARY KEY AUTOINCREMENT,
    OrderId INTEGER,
    PartId INTEGER,
    Cost DECIMAL DEFAULT 0,
    Count INT DEFAULT 1,
    Total DECIMAL DEFAULT 0,
    IsProcessed BOOLEAN DEFAULT 0,
    IsChecked BOOLEAN DEFAULT 0
);

CREATE TABLE OrderHistory (
    OrderHistoryId INTEGER PRIMARY KEY AUTOINCREMENT,
    OrderId INTEGER,
    ActionDate DATETIME DEFAULT (datetime('now', 'localtime')),
    Reason TEXT,
    Comment TEXT,
    IsSelected BOOLEAN DEFAULT 0
);

CREATE TABLE ProjectStatus (
    ProjectStatusId INTEGER PRIMARY KEY AUTOINCREMENT,
    Name TEXT
);

CREATE TABLE Project (
    ProjectId INTEGER PRIMARY KEY AUTOINCREMENT,
    ProjectStatusId INTEGER DEFAULT 1,
    Title TEXT,
    Description TEXT,
    CreateDate DATETIME DEFAULT (datetime('now', 'localtime')),
    CompleteDate DATETIME DEFAULT (datetime('now', 'localtime')),
    IsProcessed BOOLEAN DEFAULT 0
);

CREATE TABLE ProjectHistory (
    ProjectHistoryId INTEGER PRIMARY KEY AUTOINCREMENT,
    ProjectId INTEGER,
    ActionDate DATETIME DEFAULT (datetime('now', 'localtime')),
    Reason TEXT,
    Comment TEXT,
    IsSelected BOOLEAN DEFAULT 0
);

CREATE TABLE ProjectAttachment (
    ProjectAttachmentId INTEGER PRIMARY KEY AUTOINCREMENT,
    ProjectId INTEGER,
    AttachmentId INTEGER
);

CREATE TABLE ProjectBom (
    ProjectBomId INTEGER PRIMARY KEY AUTOINCREMENT,
    ProjectId INTEGER,
    PartId INTEGER,
    Count INT DEFAULT 1,
    Cost DECIMAL DEFAULT 0,
    Comment TEXT,
    IsProcessed BOOLEAN DEFAULT 0,
    IsChecked BOOLEAN DEFAULT 0
);

CREATE TABLE ProjectNote (
    ProjectNoteId INTEGER PRIMARY KEY AUTOINCREMENT,
    ProjectId INTEGER,
    Title TEXT,
    Filename TEXT,
    CreateDate DATETIME DEFAULT (datetime('now', 'localtime'))
);

-- Views: every column is a plain column reference, so it keeps its table's declared type.

-- An order with its supplier and status names (OrderViewRepository, table name "PartOrderView").
CREATE VIEW PartOrderView AS
SELECT po.*, sup.Name AS SupplierName, os.Name AS OrderStatusName
FROM PartOrder AS po
JOIN Supplier AS sup ON po.SupplierId = sup.SupplierId
JOIN OrderStatus AS os ON po.OrderStatusId = os.OrderStatusId;

-- The lines of an order with part, supplier and completion date.
CREATE VIEW OrderPartView AS
SELECT op.OrderPartId, op.OrderId, op.PartId, p.Name, p.Package, op.Cost, op.Count, op.Total,
       op.IsProcessed, op.IsChecked, sup.Name AS SupplierName, po.DateCompleted
FROM OrderPart AS op
JOIN Part AS p ON op.PartId = p.PartId
JOIN PartOrder AS po ON op.OrderId = po.OrderId
JOIN Supplier AS sup ON po.SupplierId = sup.SupplierId;

CREATE VIEW PartAttachmentView AS
SELECT pa.PartAttachmentId, pa.PartId, pa.AttachmentId, a.Filename, a.Description, a.AttachmentType
FROM PartAttachment AS pa
JOIN Attachment AS a ON pa.AttachmentId = a.AttachmentId;

-- Tags no part refers to any more.
CREATE VIEW OrphanedTagView AS
SELECT t.TagId, t.Content
FROM Tag AS t
LEFT JOIN PartTag AS pt ON t.TagId = pt.TagId
WHERE pt.PartTagId IS NULL;

-- The bill of materials of a project with part stock, location, project title and status.
CREATE VIEW ProjectBomView AS
SELECT pb.ProjectBomId, pb.ProjectId, pb.PartId, p.CurrentStock, pb.Count, pb.Cost, p.Name,
       sl.Location, pb.Comment, pr.Title, ps.Name AS ProjectStatusName, pb.IsProcessed, pb.IsChecked
FROM ProjectBom AS pb
JOIN Part AS p ON pb.PartId = p.PartId
LEFT JOIN StorageLocation AS sl ON p.StorageLocationId = sl.StorageLocationId
JOIN Project AS pr ON pb.ProjectId = pr.ProjectId
JOIN ProjectStatus AS ps ON pr.ProjectStatusId = ps.ProjectStatusId;

CREATE VIEW ProjectAttachmentView AS
SELECT pa.ProjectAttachmentId, pa.ProjectId, pa.AttachmentId, a.Filename, a.Description, a.AttachmentType
FROM ProjectAttachment AS pa
JOIN Attachment AS a ON pa.AttachmentId = a.AttachmentId;

-- Parts with the name of the location they are stored in.
CREATE VIEW PartStorageView AS
SELECT p.PartId, p.Name, p.Package, p.Description, p.CurrentStock, p.StorageLocationId, sl.Location
FROM Part AS p
JOIN StorageLocation AS sl ON p.StorageLocationId = sl.StorageLocationId;

-- Seed rows. Version matches appSettings DatabaseVersion (3.1); StorageLocation 1 is setting
-- DefaultLocation; OrderStatus 1 is setting DefaultOrderStatus; ProjectStatus 1 is what a new
-- project starts with, Pending and Completed are set by name when a BOM is processed.
INSERT INTO Version (MajorVersion, MinorVersion) VALUES (3, 1);

INSERT INTO StorageLocation (StorageLocationId, Location, Description, CanDelete)
    VALUES (1, 'Unassigned', 'Default location for new parts', 0);

INSERT INTO OrderStatus (OrderStatusId, Name, CanDelete) VALUES (1, 'Open', 0);
INSERT INTO OrderStatus (OrderStatusId, Name, CanDelete) VALUES (2, 'Ordered', 0);
INSERT INTO OrderStatus (OrderStatusId, Name, CanDelete) VALUES (3, 'Shipped', 0);
INSERT INTO OrderStatus (OrderStatusId, Name, CanDelete) VALUES (4, 'Received', 0);
INSERT INTO OrderStatus (OrderStatusId, Name, CanDelete) VALUES (5, 'Cancelled', 0);

INSERT INTO ProjectStatus (ProjectStatusId, Name) VALUES (1, 'Researching');
INSERT INTO ProjectStatus (ProjectStatusId, Name) VALUES (2, 'Pending');
INSERT INTO ProjectStatus (ProjectStatusId, Name) VALUES (3, 'Completed');

COMMIT;
