-- The empty database that the program copies to its database file on the first start.
-- Names compare without regard to case, as in SQL Server Compact, so lists come in name order.
CREATE TABLE Account (
    Id integer PRIMARY KEY AUTOINCREMENT,
    Name nvarchar(50) NOT NULL COLLATE NOCASE,
    AccountNumber nvarchar(50),
    OpeningBalance real NOT NULL,
    IsClosed bit NOT NULL DEFAULT 0
);
CREATE TABLE Payee (
    Id integer PRIMARY KEY AUTOINCREMENT,
    Name nvarchar(50) NOT NULL COLLATE NOCASE
);
CREATE TABLE [Transaction] (
    Id integer PRIMARY KEY AUTOINCREMENT,
    DateAdded datetime NOT NULL,
    AccountId int NOT NULL,
    PayeeId int NOT NULL,
    Amount real NOT NULL,
    MarkedAs tinyint NOT NULL DEFAULT 0
);
-- Holds the Build part of the program's version (0.3.2.0), so a new database needs no upgrade.
CREATE TABLE DbVersion (Version int NOT NULL);
INSERT INTO DbVersion VALUES (2);
