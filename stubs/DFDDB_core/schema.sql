-- Stand-in for DFDDB_core, the vendor's data layer of the DFD/FPF archive, which cannot be had. Written from the calls
-- in valvivex.Integra.DAL.DFD; data lives in SQLite (Mono.Data.Sqlite). The tables and columns the callers use.
CREATE TABLE fpf_titolare (titolare_archivio TEXT);

CREATE TABLE fpf_utenti (rowguid UNIQUEIDENTIFIER PRIMARY KEY, utente TEXT, abilitato TEXT, codice_fiscale TEXT,
    codice_regionale TEXT, nome TEXT, cognome TEXT, sostituto TEXT, segretaria TEXT);

CREATE TABLE fpf_pazienti (rowguid UNIQUEIDENTIFIER PRIMARY KEY, id_assistito UNIQUEIDENTIFIER,
    codice_fiscale TEXT, cognome TEXT, nome TEXT, sesso TEXT,
    nascita_data DATETIME, nascita_luogo TEXT, nascita_luogo_ISTAT TEXT, nascita_provincia TEXT,
    asl_appartenenza TEXT, asl_assistenza TEXT, consenso_FSE TEXT, data_consenso_FSE DATETIME,
    nazionalita TEXT, nazionalita_codice TEXT, iscrizione_data DATETIME, revoca_data DATETIME, revoca_causa TEXT,
    residenza_indirizzo TEXT, residenza_indirizzo_civico TEXT, residenza_comune TEXT, residenza_comune_ISTAT TEXT,
    residenza_comune_codice TEXT, residenza_provincia TEXT, residenza_cap TEXT, residenza_telefono TEXT,
    domicilio_indirizzo TEXT, domicilio_indirizzo_civico TEXT, domicilio_comune TEXT, domicilio_comune_ISTAT TEXT,
    domicilio_provincia TEXT, domicilio_cap TEXT, domicilio_telefono TEXT, email TEXT, cellulare TEXT,
    numero_libretto TEXT, tessera_europea TEXT, medico_curante TEXT, tipo_ricetta TEXT);

CREATE TABLE fpf_esenzioni (rowguid UNIQUEIDENTIFIER PRIMARY KEY, codice UNIQUEIDENTIFIER, codice_ssn TEXT,
    tipo_esenzione TEXT, codice_banca_dati TEXT, cim TEXT, numero TEXT, certificata_MeF TEXT, bloccata BOOLEAN,
    inizio_validita DATETIME, scadenza DATETIME);

CREATE TABLE tab_esenzioni (codice_ssn TEXT, codice_banca_dati TEXT, cim TEXT, tipo_esenzione TEXT,
    inizio_validita DATETIME);

CREATE TABLE tab_comuni (codice TEXT, istat TEXT, nome TEXT, provincia TEXT);

CREATE TABLE fpf_anamnesi (rowguid UNIQUEIDENTIFIER PRIMARY KEY, anamnesi_fisiologica TEXT, capacita_motoria_codice TEXT);

CREATE TABLE fpf_rischi (rowguid UNIQUEIDENTIFIER PRIMARY KEY, codice UNIQUEIDENTIFIER, codice_icd TEXT, problema TEXT);

CREATE TABLE fpf_immunizzazioni (rowguid UNIQUEIDENTIFIER PRIMARY KEY, data_rendicontazione DATETIME);

CREATE TABLE tab_prestazioni (codice_regionale TEXT, codice TEXT, codice_banca_dati TEXT, branca TEXT);

CREATE TABLE tab_analiti (codice_banca_dati_prestazione TEXT, codice_regionale TEXT, codice_analita TEXT,
    descrizione_analita TEXT, riferimento TEXT, ordine INTEGER);

CREATE TABLE fpf_esami (rowguid UNIQUEIDENTIFIER PRIMARY KEY, estremi_1 TEXT, estremi_2 TEXT);

CREATE TABLE fpf_esami_esiti (rowguid UNIQUEIDENTIFIER PRIMARY KEY, id UNIQUEIDENTIFIER, codice UNIQUEIDENTIFIER,
    data DATETIME, branca TEXT, codice_dm96 TEXT, codice_reg TEXT, codice_referto_sole TEXT, nome TEXT,
    pezzi INTEGER, tipo TEXT, esito TEXT, nota_esito TEXT);
