/*
 * Tests the patient-registry side of the data layer against an archive seeded through the
 * inherited Archivio helper. Each test seeds fpf_pazienti rows, calls a _dal method, and checks
 * the result either through the model objects or with raw SQL via Scalar. Reads are checked
 * against the seeded columns, and writes are checked column by column. Unknown or malformed
 * patient codes are checked against the exception type, code and message that each method is
 * expected to produce.
 */
using System;
using System.Collections.Generic;
using valvivex.Integra.DAL.DFD.Exceptions;
using valvivex.Integra.DAL.Exceptions;
using valvivex.Integra.Model.CustomTypes;
using valvivex.Integra.Model.Entita;
using valvivex.Integra.Model.Liste;
using valvivex.Integra.Model.Soggetti;
using Xunit;

namespace valvivex.Integra.DAL.DFD.Tests
{
    public class AnagraficaTests : ConArchivio
    {
        [Fact]
        public void ReadsThePatientRegistry()
        {
            // The lambda fills the raw fpf_pazienti row, so each assertion below ties one column
            // to the model property it is expected to feed.
            Guid g = Archivio.Paziente("RSSMRA80A01H501U", "Rossi", "Mario", r =>
            {
                r.numero_libretto = "L1"; r.asl_assistenza = "A1"; r.asl_appartenenza = "A2";
                r.consenso_FSE = "S"; r.data_consenso_FSE = new DateTime(2020, 5, 1); r.nazionalita_codice = "999201";
                r.iscrizione_data = new DateTime(2019, 1, 1); r.nascita_luogo_ISTAT = "058091"; r.nascita_luogo = "Roma";
                r.residenza_indirizzo = "Via Roma"; r.residenza_indirizzo_civico = "3"; r.residenza_cap = "20100";
                r.email = "m@example.org"; r.medico_curante = Archivio.CfTitolare;
            });

            // GetPaziente takes the row guid as a string, the same value that comes back as the
            // internal application code.
            Paziente p = _dal.GetPaziente(g.ToString());

            Assert.Equal(g.ToString(), p.IDs.GetIDbyCodeSystem(CodeSystemName.CODICEINTERNOAPPLICATIVOCC).Code);
            Assert.Equal("RSSMRA80A01H501U", p.CodiceFiscale);
            Assert.Equal("L1", p.IDs.GetIDbyCodeSystem(CodeSystemName.ANAGRAFICAPAZIENTISSN).Code);
            // The lambda sets neither sex nor birth date, yet Maschio and 01/01/1980 are expected.
            Assert.Equal("Rossi Mario Maschio 01/01/1980", p.Cognome + " " + p.Nome + " " + p.Sesso + " " + p.DataNascita.ToString("dd/MM/yyyy"));
            // The mapping is crossed: asl_assistenza "A1" is expected in CodiceASLAppartenenza and
            // asl_appartenenza "A2" in CodiceASLResidenza.
            Assert.Equal("A1 A2", p.CodiceASLAppartenenza + " " + p.CodiceASLResidenza);
            // consenso_FSE "S" must become a single consent with state RILASCIATO, carrying
            // data_consenso_FSE as its date.
            Assert.Equal(Consenso.StatoConsenso.RILASCIATO, p.Consensi[0].Stato);
            Assert.Equal(new DateTime(2020, 5, 1), p.Consensi[0].Data);
            // The stored nazionalita_codice "999201" is expected back as the code "201".
            Assert.Equal("201", p.Cittadinanza.Code);
            Assert.Equal(new DateTime(2019, 1, 1), p.DatiSceltaRevoca.DataScelta);
            // No revocation column was set, so only the choice date is filled.
            Assert.Null(p.DatiSceltaRevoca.DataRevoca);
            Assert.Equal("Roma", p.ComuneNascita.IDs.GetIDbyCodeSystem(CodeSystemName.ISTATCOMUNI).DisplayName);
            // Street and house number are joined as "street, number".
            Assert.Equal("Via Roma, 3", p.IndirizzoResidenza);
            Assert.Equal("20100", p.ComuneResidenza.CAP);
            Assert.Equal("m@example.org", p.Recapiti.GetIDbyRecapitoType(RecapitoTypeName.EMAIL).Value);
            // medico_curante holds the titolare's fiscal code, and the doctor read back is
            // expected to be Bianchi.
            Assert.Equal("Bianchi", p.Medico.Cognome);

            // The first listed doctor is used as the titolare; each of the three per-doctor
            // queries must return only the seeded patient.
            Medico titolare = _dal.GetElencoMedici()[0];
            Assert.Equal(new[] { "RSSMRA80A01H501U" }, _dal.GetCodiceFiscalePazienti(titolare));
            Assert.Equal("Rossi", Assert.Single(_dal.GetPazienti(titolare)).Cognome);
            Assert.Equal("Rossi", Assert.Single(_dal.GetDatiAnagraficiPazienti(titolare)).Cognome);
        }

        [Theory]
        [InlineData("ND", TipoAssistito.ASSISTITO, "ND")]
        [InlineData("", TipoAssistito.ASSISTITO, "NA")]
        [InlineData("NX", TipoAssistito.EXTRAEUROPEONOAIRE, "NX")]
        [InlineData("ST", TipoAssistito.STP, "ST")]
        [InlineData("ZZ", TipoAssistito.ALTRO, "ZZ")]
        public void MapsThePrescriptionTypeBothWays(string tipoRicetta, TipoAssistito tipo, string riscritto)
        {
            // For each row, the first value is seeded as tipo_ricetta, the second is the expected
            // TipoAssistito, and the third is what a save writes back. An empty value reads as
            // ASSISTITO but is rewritten as "NA".
            Guid g = Archivio.Paziente("STPRSS80A01H501U", "Rossi", "Mario", r => r.tipo_ricetta = tipoRicetta);

            Paziente p = _dal.GetPaziente(g.ToString());
            // The update writes the mapped type back, and that is what the query below checks.
            _dal.UpdateAnagraficaPaziente(p);

            Assert.Equal(tipo, p.Tipo);
            Assert.Equal("STPRSS80A01H501U", p.CodiceFiscale);
            // The query has no WHERE clause, so it relies on the seeded patient being the only row
            // in fpf_pazienti.
            Assert.Equal(riscritto + " STPRSS80A01H501U", Scalar("SELECT tipo_ricetta || ' ' || codice_fiscale FROM fpf_pazienti"));
        }

        [Fact]
        public void FindsAPatientOrItsCode()
        {
            string code = Archivio.Paziente("RSSMRA80A01H501U", "Rossi", "Mario").ToString();
            string trovato;

            Assert.True(_dal.TryGetCodePaziente("RSSMRA80A01H501U", out trovato));
            Assert.Equal(code, trovato);
            // The name lookup must ignore case: "ROSSI"/"mario" finds the Rossi Mario row.
            Assert.True(_dal.TryGetCodePaziente("ROSSI", "mario", new DateTime(1980, 1, 1), out trovato));
            Assert.Equal(code, trovato);
            Assert.False(_dal.TryGetCodePaziente("Rossi", "Mario", new DateTime(1981, 1, 1), out trovato));
            // On a miss, the out code is set to an empty string rather than left null.
            Assert.Equal("", trovato);
            Assert.True(_dal.ExistsAnagraficaPaziente("RSSMRA80A01H501U"));
            Assert.True(_dal.ExistsAnagraficaPaziente("Rossi", "Mario", new DateTime(1980, 1, 1)));
            Assert.False(_dal.ExistsAnagraficaPaziente("VRDMRA80A01H501U"));

            Paziente cercato = new Paziente { Cognome = "Rossi", Nome = "Mario", DataNascita = new DateTime(1980, 1, 1) };
            cercato.Slots = new SlotCollection { new Slot { Chiave = "LifePatientUID", Valore = "L-1" } };
            // The search patient carries only name, birth date and a slot. On a match, the
            // internal code is added to its IDs.
            Assert.True(_dal.TryGetPaziente(ref cercato));
            Assert.Equal(code, cercato.IDs.GetIDbyCodeSystem(CodeSystemName.CODICEINTERNOAPPLICATIVOCC).Code);

            Paziente ignoto = new Paziente(), prima = ignoto;
            ignoto.AddID("VRDMRA80A01H501U", CodeSystemName.MEFCF);
            Assert.False(_dal.TryGetPaziente(ref ignoto));
            // When nothing is found, the ref argument must still point to the same object.
            Assert.Same(prima, ignoto);
        }

        [Fact]
        public void WritesThePatientRegistry()
        {
            // Omocode fiscal code: Z1LL is the cadastral code Z100.
            Paziente p = new Paziente { Cognome = "Verdi", Nome = "Anna", Sesso = "Femmina", DataNascita = new DateTime(1975, 3, 4),
                Tipo = TipoAssistito.UE200, CodiceASLAppartenenza = "A1", Cittadinanza = new ID("201", CodeSystemName.ISTATCITTADINANZA),
                ComuneResidenza = new Comune("015146", null, "MI", "20100"), IndirizzoResidenza = "Via Po 2" };
            p.AddID("VRDNNA75C44Z1LLX", CodeSystemName.MEFCF);
            string code;

            // The generated row guid is returned through code and used for every later query.
            _dal.SaveAnagraficaPaziente(p, out code);

            // Cittadinanza "201" must fill the birthplace columns: "Albania", "999201", province
            // "EE". The UE200 type must be written as "UE", "Femmina" as "F",
            // CodiceASLAppartenenza as asl_assistenza, and the comune code 015146 as Milano F205.
            Assert.Equal("Albania 999201 EE|Milano F205 Via Po 2|UE F A1 999201", Scalar("SELECT nascita_luogo || ' ' || nascita_luogo_ISTAT "
                + "|| ' ' || nascita_provincia || '|' || residenza_comune || ' ' || residenza_comune_codice || ' ' || residenza_indirizzo || '|' "
                + "|| tipo_ricetta || ' ' || sesso || ' ' || asl_assistenza || ' ' || nazionalita_codice FROM fpf_pazienti WHERE rowguid = @p0", code));

            Paziente letto = _dal.GetPaziente(code);
            letto.Nome = "Annalisa";
            _dal.UpdateAnagraficaPaziente(letto);
            Assert.Equal("Annalisa", _dal.GetPaziente(code).Nome);
            // A null Sex on update must leave the stored "F" untouched.
            letto.Sesso = null;
            _dal.UpdateAnagraficaPaziente(letto);
            Assert.Equal("F", Scalar("SELECT sesso FROM fpf_pazienti WHERE rowguid = @p0", code));

            _dal.RemoveAnagraficaPaziente(code);
            Assert.Null(_dal.GetPaziente(code));
            // A second removal of the now missing row is expected to pass without an exception.
            _dal.RemoveAnagraficaPaziente(code);
        }

        [Fact]
        public void ReadsAndSavesContacts()
        {
            string code = Archivio.Paziente("RSSMRA80A01H501U", "Rossi", "Mario", r => { r.email = "vecchia@example.org"; r.cellulare = "333"; }).ToString();

            Assert.Equal("333", _dal.GetRecapitiPaziente(code).GetIDbyRecapitoType(RecapitoTypeName.TELEFONOCELLULARE).Value);

            // Only email and residence phone are supplied; the stored cellulare "333" must survive
            // the save.
            _dal.SaveRecapitiPaziente(code, new RecapitiCollection { new Recapito("nuova@example.org", RecapitoTypeName.EMAIL),
                new Recapito("06123", RecapitoTypeName.TELEFONORESIDENZA) });

            Assert.Equal("nuova@example.org 06123 333", Scalar("SELECT email || ' ' || residenza_telefono || ' ' || cellulare FROM fpf_pazienti"));
            // An unknown but well-formed guid gives null rather than an exception.
            Assert.Null(_dal.GetRecapitiPaziente(Guid.NewGuid().ToString()));
        }

        [Theory]
        [InlineData("058091", "Roma")]
        [InlineData("201", "Albania")]
        [InlineData("999999", "")]
        public void DecodesAnIstatCode(string code, string nome)
        {
            // Six-digit comune codes and three-digit nation codes both decode, and an unknown code
            // gives an empty string.
            Assert.Equal(nome, _dal.DecodificaDaCodiceISTAT(code));
        }

        [Theory]
        [InlineData("GetPaziente", DALException.ExceptionCode.INTDALC_00001)]
        [InlineData("ExistsAnagraficaPaziente", DALException.ExceptionCode.INTDALC_00001)]
        [InlineData("GetRecapitiPaziente", DALException.ExceptionCode.INTDALC_00046)]
        [InlineData("GetSceltaRevocaPaziente", DALException.ExceptionCode.NullParameter)]
        [InlineData("SaveEsenzionePaziente", DALException.ExceptionCode.PAZIENTE_ID_NON_VALIDO)]
        [InlineData("GetStatoPaziente", DALException.ExceptionCode.INVALID_INPUT_PARAM)]
        [InlineData("GetAnamnesiFamiliare", DALException.ExceptionCode.INTDALC_00001)]
        public void RejectsAnInvalidPatientCode(string metodo, DALException.ExceptionCode codice)
        {
            // Each entry calls one method with a malformed code, an empty one for
            // ExistsAnagraficaPaziente. The InlineData row selects the entry and its expected
            // error code.
            Dictionary<string, Action> chiamate = new Dictionary<string, Action>
            {
                { "GetPaziente", () => _dal.GetPaziente("non-guid") },
                { "ExistsAnagraficaPaziente", () => _dal.ExistsAnagraficaPaziente("") },
                { "GetRecapitiPaziente", () => _dal.GetRecapitiPaziente("non-guid") },
                { "GetSceltaRevocaPaziente", () => _dal.GetSceltaRevocaPaziente("non-guid", DateTime.Today) },
                { "SaveEsenzionePaziente", () => _dal.SaveEsenzionePaziente("non-guid", new Esenzione("013", CodeSystemName.CATALOGOREGIONALEESENZIONI)) },
                { "GetStatoPaziente", () => _dal.GetStatoPaziente("non-guid") },
                { "GetAnamnesiFamiliare", () => _dal.GetAnamnesiFamiliare("non-guid") },
            };

            // The exception's Code is cast to the enum so it can be compared with the InlineData
            // value.
            Assert.Equal(codice, (DALException.ExceptionCode)Assert.Throws<DALException>(chiamate[metodo]).Code);
        }

        [Fact]
        public void AnswersForAPatientNotFound()
        {
            // A fresh guid is well-formed but matches no row, which separates "not found" from
            // "invalid".
            string ignoto = Guid.NewGuid().ToString();
            Paziente p = new Paziente { Cognome = "Neri", Nome = "Ada", Sesso = "F" };
            p.AddID(ignoto, CodeSystemName.CODICEINTERNOAPPLICATIVOCC);

            Assert.Null(_dal.GetPaziente(ignoto));
            Assert.Empty(_dal.GetStatoPaziente(ignoto));
            // Here the expected exception is a plain Exception with message "NF", not a
            // DALException.
            Assert.Equal("NF", Assert.Throws<Exception>(() => _dal.GetSceltaRevocaPaziente(ignoto, DateTime.Today)).Message);
            DALException esenzione = Assert.Throws<DALException>(() => _dal.SaveEsenzionePaziente(ignoto, new Esenzione("013", CodeSystemName.CATALOGOREGIONALEESENZIONI)));
            Assert.Equal(DALException.ExceptionCode.INVALID_INPUT_PARAM, (DALException.ExceptionCode)esenzione.Code);
            DFDDALException aggiorna = Assert.Throws<DFDDALException>(() => _dal.UpdateAnagraficaPaziente(p));
            Assert.Equal(DFDDALException.ExceptionCode.INTDFDDAL_02030, (DFDDALException.ExceptionCode)aggiorna.Code);
            // p has no MEFCF ID, so the fiscal code in the message is empty and leaves a double
            // space before "non".
            Assert.Equal("Aggioramento del paziente: Neri Ada, cod fiscale:  non effettuato. Errore riscontrato: NF.", aggiorna.Message);
            DALException recapiti = Assert.Throws<DALException>(() => _dal.SaveRecapitiPaziente(ignoto, new RecapitiCollection()));
            Assert.Equal(DALException.ExceptionCode.INTDALC_00047, (DALException.ExceptionCode)recapiti.Code);
            DFDDALException scelta = Assert.Throws<DFDDALException>(() => _dal.SaveSceltaRevocaPaziente(p));
            Assert.Equal(DFDDALException.ExceptionCode.INTDFDDAL_02050, (DFDDALException.ExceptionCode)scelta.Code);
        }
    }
}
