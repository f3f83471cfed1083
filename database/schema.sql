-- Tables that VelvoRo's jobs read and write (T-SQL). AppLog and ApplicationParameters as the
-- CylaDex mappings say; ApplicationParaComp, UserSpecParameters and SystemCounter as the
-- Vb6Foundation database functions query them; vx_company for the company names of the mail report.
CREATE TABLE [AppLog] (
    [ApLAppID] int NOT NULL,
    [ApLAppName] varchar(50) NULL,
    [ApLComputerName] varchar(50) NULL,
    [ApLComputerIP] varchar(50) NULL,
    [ApLCountRun] int NOT NULL,
    [CreateDate] datetime NULL,
    [CreateBy] varchar(50) NULL,
    [ChangeDate] datetime NULL,
    [ChangeBy] varchar(50) NULL,
    [RecordID] int NOT NULL PRIMARY KEY,
    [ApLVersion] varchar(50) NULL
);

CREATE TABLE [ApplicationParameters] (
    [ApPaApplicationID] int NOT NULL,
    [ApPaParameterID] int NOT NULL,
    [ApPaTextValue] varchar(4000) NULL,
    [ApPaNumericValue] float(53) NOT NULL,
    [ApPaDateValue] datetime NULL,
    [CreateDate] datetime NULL,
    [CreateBy] varchar(50) NULL,
    [ChangeDate] datetime NULL,
    [ChangeBy] varchar(50) NULL,
    [RecordID] int NOT NULL,
    PRIMARY KEY ([ApPaApplicationID], [ApPaParameterID])
);

CREATE TABLE [ApplicationParaComp] (
    [APaCCompanyId] int NOT NULL,
    [APaCAddrID] int NOT NULL,
    [APaCApplicationID] int NOT NULL,
    [APaCParameterID] int NOT NULL,
    [APaCTextValue] varchar(4000) NULL,
    [APaCNumericValue] float(53) NULL,
    [APaCDateValue] datetime NULL,
    PRIMARY KEY ([APaCCompanyId], [APaCAddrID], [APaCApplicationID], [APaCParameterID])
);

CREATE TABLE [UserSpecParameters] (
    [UsPaCompanyID] int NOT NULL,
    [UsPaUserID] int NOT NULL,
    [UsPaApplicationID] int NOT NULL,
    [UsPaParameterID] int NOT NULL,
    [UsPaTextValue] varchar(4000) NULL,
    [UsPaNumericValue] float(53) NULL,
    [UsPaDateValue] datetime NULL,
    PRIMARY KEY ([UsPaCompanyID], [UsPaUserID], [UsPaApplicationID], [UsPaParameterID])
);

CREATE TABLE [SystemCounter] (
    [SyCoTableFieldName] varchar(75) NOT NULL,
    [SyCoCondition] int NOT NULL,
    [SyCoFieldValue] int NOT NULL,
    [SyCoNCondition] varchar(255) NOT NULL,
    PRIMARY KEY ([SyCoTableFieldName], [SyCoCondition], [SyCoNCondition])
);

CREATE TABLE [vx_company] (
    [company_id] int NOT NULL PRIMARY KEY,
    [company_name] varchar(100) NULL
);
