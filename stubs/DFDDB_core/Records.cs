// Stand-in for DFDDB_core, the vendor's data layer of the DFD/FPF archive, which cannot be had. Written from the calls
// in valvivex.Integra.DAL.DFD; data lives in SQLite (Mono.Data.Sqlite), schema in schema.sql.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace DFDDB_core
{
    /// <summary>
    /// A row of one table. Public fields map to the same-named columns (ignoring case); rc is "OK", "NF" or the
    /// error text. Dates default to 1800-01-01, the archive's "no date".
    /// </summary>
    public abstract class RecordBase
    {
        internal static readonly DateTime NoDate = new DateTime(1800, 1, 1);

        public string rc = "NF";
        public Guid rowguid;

        internal abstract string Table { get; }

        public void ReadByGuid(Guid guid, ref SQL db)
        {
            Read(db, "SELECT * FROM " + Table + " WHERE rowguid = @p0", guid);
        }

        public object LoadFromMemoryString(string xml, Type type)
        {
            using (StringReader reader = new StringReader(xml))
            {
                return new XmlSerializer(type).Deserialize(reader);
            }
        }

        // The flags concern the vendor's audit of the saving user and are ignored.
        public virtual void Insert(ref SQL db, bool salvaUtente = false, bool forza = false)
        {
            if (rowguid == Guid.Empty)
                rowguid = Guid.NewGuid();
            Write(db, columns => "INSERT INTO " + Table + " (" + string.Join(", ", columns) + ") VALUES ("
                + string.Join(", ", columns.Select((c, i) => "@p" + i)) + ")");
        }

        public void Update(ref SQL db, bool salvaUtente = false)
        {
            Write(db, columns => "UPDATE " + Table + " SET " + string.Join(", ", columns.Select((c, i) => c + " = @p" + i))
                + " WHERE rowguid = @p" + columns.Length.ToString(CultureInfo.InvariantCulture), rowguid);
        }

        public void Delete(ref SQL db)
        {
            Run(db, "DELETE FROM " + Table + " WHERE rowguid = @p0", rowguid);
        }

        internal void Read(SQL db, string sql, params object[] values)
        {
            try
            {
                DataTable t = db.Fill(sql, values);
                if (t.Rows.Count == 0)
                {
                    rc = "NF";
                    return;
                }
                Load(t.Rows[0]);
                Loaded(db);
            }
            catch (Exception ex)
            {
                rc = ex.Message;
            }
        }

        internal void Run(SQL db, string sql, params object[] values)
        {
            try
            {
                rc = db.Execute(sql, values) > 0 ? "OK" : "NF";
            }
            catch (Exception ex)
            {
                rc = ex.Message;
            }
        }

        internal void Load(DataRow row)
        {
            foreach (DataColumn c in row.Table.Columns)
            {
                FieldInfo f = Field(c.ColumnName);
                object v = row[c];
                if (f == null || v == DBNull.Value)
                    continue;
                f.SetValue(this, Convert.ChangeType(v, f.FieldType, CultureInfo.InvariantCulture));
            }
            rc = "OK";
        }

        /// <summary>
        /// Called after a row was read, for what a record loads beside its own columns.
        /// </summary>
        protected virtual void Loaded(SQL db)
        {
        }

        // Writes the table's columns that have a field; extra values follow the columns' ones.
        private void Write(SQL db, Func<string[], string> sql, params object[] extra)
        {
            try
            {
                string[] columns = db.Fill("PRAGMA table_info(" + Table + ")").Rows.Cast<DataRow>()
                    .Select(r => (string)r["name"]).Where(n => Field(n) != null).ToArray();
                Run(db, sql(columns), columns.Select(c => Field(c).GetValue(this)).Concat(extra).ToArray());
            }
            catch (Exception ex)
            {
                rc = ex.Message;
            }
        }

        private FieldInfo Field(string name)
        {
            return GetType().GetField(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
        }
    }

    /// <summary>
    /// A patient (fpf_pazienti); id_assistito is the rowguid.
    /// </summary>
    public class Record_Assistito_Anagrafica : RecordBase
    {
        public Guid id_assistito;
        public string codice_fiscale = "", cognome = "", nome = "", sesso = "";
        public DateTime nascita_data = NoDate;
        public string nascita_luogo = "", nascita_luogo_ISTAT = "", nascita_provincia = "";
        public string asl_appartenenza = "", asl_assistenza = "", consenso_FSE = "";
        public DateTime data_consenso_FSE = DateTime.MinValue;
        public string nazionalita = "", nazionalita_codice = "";
        public DateTime iscrizione_data = NoDate, revoca_data = NoDate;
        public string revoca_causa = "";
        public string residenza_indirizzo = "", residenza_indirizzo_civico = "", residenza_comune = "", residenza_comune_ISTAT = "",
            residenza_comune_codice = "", residenza_provincia = "", residenza_cap = "", residenza_telefono = "";
        public string domicilio_indirizzo = "", domicilio_indirizzo_civico = "", domicilio_comune = "", domicilio_comune_ISTAT = "",
            domicilio_provincia = "", domicilio_cap = "", domicilio_telefono = "";
        public string email = "", cellulare = "", numero_libretto = "", tessera_europea = "", medico_curante = "", tipo_ricetta = "";
        public List<Record_Esenzione> esenzioni = new List<Record_Esenzione>();

        internal override string Table
        {
            get { return "fpf_pazienti"; }
        }

        /// <summary>
        /// By fiscal code when one is given, else by surname, name and birth date (dd/MM/yyyy); the first match.
        /// </summary>
        public void Search(string codiceFiscale, string cognome, string nome, string dataNascita, string altro, ref SQL db)
        {
            if (!string.IsNullOrEmpty(codiceFiscale))
                Read(db, "SELECT * FROM fpf_pazienti WHERE codice_fiscale = @p0", codiceFiscale);
            else
                Read(db, "SELECT * FROM fpf_pazienti WHERE lower(cognome) = lower(@p0) AND lower(nome) = lower(@p1) AND date(nascita_data) = date(@p2)",
                    cognome ?? "", nome ?? "", DateTime.ParseExact(dataNascita ?? "", "dd/MM/yyyy", CultureInfo.InvariantCulture));
        }

        public override void Insert(ref SQL db, bool salvaUtente = false, bool forza = false)
        {
            if (rowguid == Guid.Empty)
                rowguid = id_assistito != Guid.Empty ? id_assistito : Guid.NewGuid();
            id_assistito = rowguid;
            base.Insert(ref db, salvaUtente, forza);
        }

        /// <summary>
        /// Removes the patient and its exemptions.
        /// </summary>
        public void Delete(ref SQL db, string causa)
        {
            Run(db, "DELETE FROM fpf_esenzioni WHERE codice = @p0", rowguid);
            Delete(ref db);
        }

        /// <summary>
        /// Removes the patient and every row keyed to it.
        /// </summary>
        public static string EliminaPaziente(Record_Assistito_Anagrafica paziente, ref SQL db)
        {
            Guid g = paziente.rowguid != Guid.Empty ? paziente.rowguid : paziente.id_assistito;
            foreach (string table in new[] { "fpf_esenzioni WHERE codice", "fpf_anamnesi WHERE rowguid", "fpf_rischi WHERE codice", "fpf_esami_esiti WHERE codice" })
                db.Execute("DELETE FROM " + table + " = @p0", g);
            return db.Execute("DELETE FROM fpf_pazienti WHERE rowguid = @p0", g) > 0 ? "OK" : "NF";
        }

        protected override void Loaded(SQL db)
        {
            esenzioni = new List<Record_Esenzione>();
            foreach (DataRow row in db.Fill("SELECT * FROM fpf_esenzioni WHERE codice = @p0", rowguid).Rows)
            {
                Record_Esenzione e = new Record_Esenzione();
                e.Load(row);
                esenzioni.Add(e);
            }
        }
    }

    /// <summary>
    /// An exemption of a patient (fpf_esenzioni); codice is the patient's rowguid.
    /// </summary>
    public class Record_Esenzione : RecordBase
    {
        public Guid codice;
        public string codice_ssn = "", tipo_esenzione = "", codice_banca_dati = "", cim = "", numero = "", certificata_MeF = "";
        public DateTime scadenza = NoDate, inizio_validita = NoDate;
        public bool bloccata;

        internal override string Table
        {
            get { return "fpf_esenzioni"; }
        }

        public void Search(string codiceSsn, Guid paziente, ref SQL db)
        {
            Read(db, "SELECT * FROM fpf_esenzioni WHERE codice_ssn = @p0 AND codice = @p1", codiceSsn, paziente);
        }

        public void impostaParametriDaDefinizione(Record_tab_esenzioni definizione)
        {
            if (definizione.rc != "OK")
                return;
            tipo_esenzione = definizione.tipo_esenzione;
            codice_banca_dati = definizione.codice_banca_dati;
            cim = definizione.cim;
        }
    }

    /// <summary>
    /// The exemptions catalogue (tab_esenzioni).
    /// </summary>
    public class Record_tab_esenzioni : RecordBase
    {
        public string codice_ssn = "", codice_banca_dati = "", cim = "", tipo_esenzione = "";
        public DateTime inizio_validita = NoDate;

        internal override string Table
        {
            get { return "tab_esenzioni"; }
        }

        public void ReadByCodiceBancaDati(string codiceBancaDati, string cim, ref SQL db)
        {
            Read(db, "SELECT * FROM tab_esenzioni WHERE codice_banca_dati = @p0 AND cim = @p1", codiceBancaDati, cim);
        }

        /// <summary>
        /// By exact code; failing that, with usaPrefisso, by the part of "CODE.PROBLEM" before the dot.
        /// </summary>
        public void ReadBySSN(string codiceSsn, ref SQL db, bool usaPrefisso)
        {
            Read(db, "SELECT * FROM tab_esenzioni WHERE codice_ssn = @p0", codiceSsn);
            if (rc == "NF" && usaPrefisso && codiceSsn.Contains("."))
                Read(db, "SELECT * FROM tab_esenzioni WHERE codice_ssn = @p0", codiceSsn.Substring(0, codiceSsn.IndexOf('.')));
        }
    }

    /// <summary>
    /// Municipalities and countries (tab_comuni): codice is the cadastral code, istat the ISTAT one.
    /// </summary>
    public class Record_tab_comuni : RecordBase
    {
        public string codice = "", istat = "", nome = "", provincia = "";

        internal override string Table
        {
            get { return "tab_comuni"; }
        }

        /// <summary>
        /// By ISTAT code when given, else by cadastral code, else by name (and province when given).
        /// </summary>
        public void search(ref SQL db, string istat, string codice = "", string nome = "", string provincia = "", string filtro = "", bool tutti = false)
        {
            this.codice = this.istat = this.nome = this.provincia = "";
            if (!string.IsNullOrEmpty(istat))
                Read(db, "SELECT * FROM tab_comuni WHERE istat = @p0", istat);
            else if (!string.IsNullOrEmpty(codice))
                Read(db, "SELECT * FROM tab_comuni WHERE upper(codice) = upper(@p0)", codice);
            else
                Read(db, "SELECT * FROM tab_comuni WHERE lower(nome) = lower(@p0) AND (@p1 = '' OR lower(provincia) = lower(@p1))", nome ?? "", provincia ?? "");
        }
    }

    public class Record_Utenti : RecordBase
    {
        public string codice_fiscale = "", codice_regionale = "", nome = "", cognome = "", sostituto = "", segretaria = "";

        internal override string Table
        {
            get { return "fpf_utenti"; }
        }
    }

    /// <summary>
    /// A patient's anamnesis (fpf_anamnesi); rowguid is the patient's.
    /// </summary>
    public class Record_Anamnesi : RecordBase
    {
        public string anamnesi_fisiologica = "";

        internal override string Table
        {
            get { return "fpf_anamnesi"; }
        }
    }

    public class Record_Rischi : RecordBase
    {
        public string codice_icd = "", problema = "";

        internal override string Table
        {
            get { return "fpf_rischi"; }
        }
    }

    public class Record_Immunizzazione : RecordBase
    {
        public DateTime data_rendicontazione = NoDate;

        internal override string Table
        {
            get { return "fpf_immunizzazioni"; }
        }
    }

    public class Record_tab_prestazioni : RecordBase
    {
        public string branca = "", codice = "", codice_banca_dati = "";

        internal override string Table
        {
            get { return "tab_prestazioni"; }
        }

        public void ReadByCodiceRegionale(string codiceRegionale, string regione, DateTime data, string tipo, ref SQL db)
        {
            Read(db, "SELECT * FROM tab_prestazioni WHERE codice_regionale = @p0", codiceRegionale);
        }
    }

    /// <summary>
    /// The result of an exam (fpf_esami_esiti): nota_esito holds the esito XML, read back into myEsito and analiti.
    /// </summary>
    public class Record_Esami_Esiti : RecordBase
    {
        public Guid id, codice;
        public DateTime data = NoDate;
        public int pezzi;
        public string branca = "", codice_dm96 = "", codice_reg = "", codice_referto_sole = "", nome = "", tipo = "", esito = "", nota_esito = "";
        public esito myEsito = new esito();
        public List<analita> analiti = new List<analita>();

        internal override string Table
        {
            get { return "fpf_esami_esiti"; }
        }

        public void Load_Record(DataView dv, ref SQL db, int row = 0)
        {
            Load(dv[row].Row);
            Loaded(db);
        }

        protected override void Loaded(SQL db)
        {
            myEsito = string.IsNullOrEmpty(nota_esito) ? new esito() : (esito)LoadFromMemoryString(nota_esito, typeof(esito));
            analiti = new List<analita>(myEsito.oAnalita ?? new analita[0]);
        }
    }

    public class esito
    {
        public string oTipo = "";
        public analita[] oAnalita;

        public string getXml()
        {
            StringBuilder text = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                new XmlSerializer(typeof(esito)).Serialize(writer, this);
            }
            return text.ToString();
        }
    }

    public class analita
    {
        public string oNome = "", oCodice = "", oEsito = "", oMisura = "", oFlag = "", oRiferimento = "";
    }
}
