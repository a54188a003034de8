/*
 * Exercises the DAL's clinical operations on an archive ConArchivio has already opened. Patients
 * are inserted through Archivio.Paziente with the session that open created. Each test writes
 * through the DAL and checks through its read methods, and it also reads raw rows with Scalar on
 * archivio.db. The areas covered are exemptions, GP choice and revocation, enrolment checks,
 * doctors and users, motor capacity and family anamnesis, CDA lab import, vaccination reporting
 * dates and the service catalogue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using DFDDB_core;
using valvivex.Integra.DAL.Exceptions;
using valvivex.Integra.Model.AttiClinici.PatientSummary;
using valvivex.Integra.Model.CustomTypes;
using valvivex.Integra.Model.Entita;
using valvivex.Integra.Model.Soggetti;
using Xunit;

namespace valvivex.Integra.DAL.DFD.Tests
{
    public class ClinicaTests : ConArchivio
    {
        /// <summary>
        /// The patient is found by the recordTarget id extension, and 'REF-1' is the document id
        /// TestHelper looks results up by. The first entry nests a Glucosio observation inside an
        /// organizer coded 90.27.1. The second is a bare Urea observation coded 90.44.1.
        /// </summary>
        private const string Referto = @"<ClinicalDocument xmlns='urn:hl7-org:v3'><id root='2.16.840.1.113883.2.9.2.120.4.4' extension='REF-1'/>
<effectiveTime value='20240105103000+0100'/>
<recordTarget><patientRole><id root='2.16.840.1.113883.2.9.4.3.2' extension='RSSMRA80A01H501U'/></patientRole></recordTarget>
<component><structuredBody><component><section>
 <entry><act><entryRelationship><organizer><code code='90.27.1' displayName='Glucosio'/>
  <component><observation><code code='GLU' displayName='Glucosio'/><value value='130' unit='mg/dL'/><interpretationCode code='H'/>
   <referenceRange><observationRange><value><low value='60'/><high value='110'/></value></observationRange></referenceRange></observation></component>
 </organizer></entryRelationship></act></entry>
 <entry><observation><code code='90.44.1' displayName='Urea'/><value value='30' unit='mg/dL'/>
  <referenceRange><observationRange><value><low value='10'/><high value='50'/></value></observationRange></referenceRange></observation></entry>
</section></component></structuredBody></component></ClinicalDocument>";

        /// <summary>
        /// Every exemption in these tests uses the regional exemption catalogue code system.
        /// </summary>
        private static Esenzione Esenzione(string codice)
        {
            return new Esenzione(codice, CodeSystemName.CATALOGOREGIONALEESENZIONI);
        }

        [Fact]
        public void SavesUpdatesAndRemovesExemptions()
        {
            string code = Archivio.Paziente("RSSMRA80A01H501U", "Rossi", "Mario").ToString();
            Esenzione e = Esenzione("013");
            // The problem code is appended to the exemption code in codice_ssn, giving '013.250'
            // in the row checked below.
            e.Problema = new Problema("250", "");
            e.Provenienza = ProvenienzaEsenzione.ReteRegionale;
            e.NumeroAutorizzazione = "N1";
            e.Scadenza = new DateTime(2030, 1, 1);

            _dal.SaveEsenzionePaziente(code, e);

            // Traced: codice_ssn '013.250' comes from the exemption plus the problem, and 'PA',
            // 'BD013' and 'C1' come from the 013 row of tab_esenzioni. These are followed by
            // bloccata, certificata_MeF, and numero 'N1' from NumeroAutorizzazione.
            Assert.Equal("013.250 PA BD013 C1 1 S N1", Scalar("SELECT codice_ssn || ' ' || tipo_esenzione || ' ' || codice_banca_dati || ' ' || cim "
                + "|| ' ' || bloccata || ' ' || certificata_MeF || ' ' || numero FROM fpf_esenzioni WHERE codice = @p0", code));
            Assert.True(_dal.ExistsEsenzionePaziente(code, e));
            Esenzione letta = Assert.Single(_dal.GetPaziente(code).Esenzioni);
            Assert.Equal("013 250", letta.GetCodiceEsenzione() + " " + letta.GetCodiceProblema());
            // InizioValidita was never set on e; it comes from the 2001-02-03 date of the
            // tab_esenzioni row.
            Assert.Equal(new DateTime(2001, 2, 3), letta.InizioValidita);
            Assert.Equal(new DateTime(2030, 1, 1), letta.Scadenza);
            Assert.Equal(ProvenienzaEsenzione.ReteRegionale, letta.Provenienza);

            e.Provenienza = ProvenienzaEsenzione.MMG;
            // A null expiry must also come back null after the update.
            e.Scadenza = null;
            _dal.UpdateEsenzionePaziente(code, e);
            letta = Assert.Single(_dal.GetPaziente(code).Esenzioni);
            Assert.Equal(ProvenienzaEsenzione.MMG, letta.Provenienza);
            Assert.Null(letta.Scadenza);

            _dal.RemoveEsenzionePaziente(code, e);
            Assert.False(_dal.ExistsEsenzionePaziente(code, e));

            // Two exemptions are stored, and RemoveEsenzioniPaziente must drop both.
            _dal.SaveEsenzionePaziente(code, Esenzione("E01"));
            _dal.SaveEsenzionePaziente(code, e);
            _dal.RemoveEsenzioniPaziente(code);
            Assert.Empty(_dal.GetPaziente(code).Esenzioni);
        }

        [Fact]
        public void LeavesAnExemptionThePatientLacks()
        {
            string code = Archivio.Paziente("RSSMRA80A01H501U", "Rossi", "Mario").ToString();

            // E01 was never saved, so update and remove on it must neither throw nor create a row.
            Assert.False(_dal.ExistsEsenzionePaziente(code, Esenzione("E01")));
            _dal.UpdateEsenzionePaziente(code, Esenzione("E01"));
            _dal.RemoveEsenzionePaziente(code, Esenzione("E01"));

            Assert.Empty(_dal.GetPaziente(code).Esenzioni);
            // An empty exemption code is rejected before anything is written.
            DALException ex = Assert.Throws<DALException>(() => _dal.SaveEsenzionePaziente(code, Esenzione("")));
            Assert.Equal(DALException.ExceptionCode.INVALID_INPUT_PARAM, (DALException.ExceptionCode)ex.Code);

            // Renaming a column the DAL queries makes its SQL fail, and the update reports that
            // failure as INDFD_14041.
            Archivio.Sql(_archivio.Db, "ALTER TABLE fpf_esenzioni RENAME COLUMN codice_ssn TO codice_ssn_vecchio");
            ex = Assert.Throws<DALException>(() => _dal.UpdateEsenzionePaziente(code, Esenzione("E01")));
            Assert.Equal(DALException.ExceptionCode.INDFD_14041, (DALException.ExceptionCode)ex.Code);
        }

        [Fact]
        public void KeepsTheGpChoiceAndRevocation()
        {
            Guid g = Archivio.Paziente("RSSMRA80A01H501U", "Rossi", "Mario");
            string code = g.ToString();
            Paziente p = _dal.GetPaziente(code);
            // Only the choice date is set; the revocation stays empty.
            p.DatiSceltaRevoca.DataScelta = new DateTime(2020, 1, 1);

            _dal.SaveSceltaRevocaPaziente(p);

            Assert.True(_dal.ExistsSceltaRevocaPaziente(code, new DateTime(2020, 1, 1)));
            // The lookup is keyed by choice date, so a different date finds nothing.
            Assert.Null(_dal.GetSceltaRevocaPaziente(code, new DateTime(2021, 1, 1)));
            SceltaRevoca scelta = _dal.GetSceltaRevocaPaziente(code, new DateTime(2020, 1, 1));
            Assert.Null(scelta.DataRevoca);
            // The empty revocation is stored as 1800-01-01 and read back as a null DataRevoca.
            Assert.Equal(new DateTime(1800, 1, 1), Scalar("SELECT revoca_data FROM fpf_pazienti"));

            p.DatiSceltaRevoca.DataRevoca = new DateTime(2022, 6, 30);
            p.DatiSceltaRevoca.MotivoRevoca = "trasferimento";
            // The update writes the revocation date and reason onto the same choice, so exactly
            // one entry is listed.
            _dal.UpdateSceltaRevocaPaziente(p);
            scelta = Assert.Single(_dal.GetScelteRevochePaziente(code));
            Assert.Equal(new DateTime(2022, 6, 30), scelta.DataRevoca);
            Assert.Equal("trasferimento", scelta.MotivoRevoca);
        }

        [Fact]
        public void VerifiesTheEnrolmentsAgainstTheArchive()
        {
            // A is enrolled on the date its dictionary entry carries, B on a date differing from
            // its entry by a year, and C is in the archive but not in the dictionary.
            Archivio.Paziente("AAAAAA80A01H501U", "A", "A", r => r.iscrizione_data = new DateTime(2020, 1, 1));
            Archivio.Paziente("BBBBBB80A01H501U", "B", "B", r => r.iscrizione_data = new DateTime(2020, 1, 1));
            Archivio.Paziente("CCCCCC80A01H501U", "C", "C");
            Paziente a = new Paziente(), b = new Paziente();
            a.AddID("AAAAAA80A01H501U", CodeSystemName.MEFCF);
            a.DatiSceltaRevoca.DataScelta = new DateTime(2020, 1, 1);
            b.AddID("BBBBBB80A01H501U", CodeSystemName.MEFCF);
            b.DatiSceltaRevoca.DataScelta = new DateTime(2021, 1, 1);
            Dictionary<Paziente, AzioneAllineamentoScelta> pazienti = new Dictionary<Paziente, AzioneAllineamentoScelta>
            {
                { a, AzioneAllineamentoScelta.Insert }, { b, AzioneAllineamentoScelta.Insert }
            };

            // The dictionary is passed by ref and rewritten. A matches and becomes Id, B differs
            // and becomes Update, and C is added with Insert. Index 0 is the owner.
            _dal.VerificaIscrizioni(_dal.GetElencoMedici()[0], ref pazienti);

            Assert.Equal(AzioneAllineamentoScelta.Id, pazienti[a]);
            Assert.Equal(AzioneAllineamentoScelta.Update, pazienti[b]);
            Assert.Equal("CCCCCC80A01H501U", pazienti.Single(x => x.Value == AzioneAllineamentoScelta.Insert).Key.CodiceFiscale);
        }

        [Fact]
        public void ListsFindsAndUpdatesDoctorsAndUsers()
        {
            List<Medico> medici = _dal.GetElencoMedici();

            // The owner comes first, then the substitute. The third user row, which has 'N' where
            // these two have 'S', is not listed.
            Assert.Equal(new[] { Archivio.CfTitolare, "VRDLGU70A01F205X" }, medici.Select(m => m.CodiceFiscale));
            Medico titolare = medici[0], sostituto = medici[1];
            // The ISTAT codes are looked up in tab_comuni through the municipality names in
            // titolare.xml: Roma gives 058091 and Milano gives 015146.
            Assert.Equal("058091", titolare.ComuneResidenza.IDs.GetIDbyCodeSystem(CodeSystemName.ISTATCOMUNI).Code);
            Assert.Equal("015146", titolare.ComuneStudio.IDs.GetIDbyCodeSystem(CodeSystemName.ISTATCOMUNI).Code);
            Assert.Equal("02123", titolare.Recapiti.GetIDbyRecapitoType(RecapitoTypeName.TELEFONOUFFICIO).Value);
            Assert.True(sostituto.IsCollaboratore);
            // The substitute's owner and studio address come from the owner data, not from its own
            // user row.
            Assert.Equal(Archivio.CfTitolare, sostituto.MedicoTitolare.CodiceFiscale);
            Assert.Equal("Via Po 1", sostituto.IndirizzoStudio);
            // Two of the three rows in fpf_utenti count as users.
            Assert.Equal(2, _dal.GetElencoUtenti().Count);

            Medico cercato = new Medico();
            cercato.AddID("VRDLGU70A01F205X", CodeSystemName.MEFCF);
            // The doctor is passed by ref, found by fiscal code, and filled in from the archive.
            Assert.True(_dal.TryGetMedico(ref cercato));
            Assert.Equal("Verdi", cercato.Cognome);
            Medico delPaziente;
            // Even a Paziente with no data yields the owner as its doctor.
            Assert.True(_dal.TryGetMedicoPaziente(new Paziente(), out delPaziente));
            Assert.Equal(Archivio.CfTitolare, delPaziente.CodiceFiscale);

            sostituto.Cognome = "Verdini";
            sostituto.IsCollaboratore = false;
            _dal.UpdateMedico(sostituto);
            // After the update the row shows the new surname, segretaria 'N' once IsCollaboratore
            // is cleared, and sostituto still 'S'.
            Assert.Equal("Verdini N S", Scalar("SELECT cognome || ' ' || segretaria || ' ' || sostituto FROM fpf_utenti WHERE rowguid = @p0", Archivio.Sostituto));
        }

        [Fact]
        public void ReadsMotorCapacityAndFamilyAnamnesis()
        {
            Guid g = Archivio.Paziente("RSSMRA80A01H501U", "Rossi", "Mario");
            // With no anamnesis or risk rows, both reads return empty collections.
            Assert.Empty(_dal.GetStatoPaziente(g.ToString()));
            Assert.Empty(_dal.GetAnamnesiFamiliare(g.ToString()));

            Archivio.Sql(_archivio.Db, "INSERT INTO fpf_anamnesi VALUES (@p0, 'Padre iperteso', 'LA6743-4')", g);
            Archivio.Sql(_archivio.Db, "INSERT INTO fpf_rischi VALUES (@p1, @p0, 'V17.4', 'Cardiopatia del padre'), (@p2, @p0, 'E11', 'Diabete')", g, Guid.NewGuid(), Guid.NewGuid());

            StatoPaziente stato = (StatoPaziente)Assert.Single(_dal.GetStatoPaziente(g.ToString()));
            // Only the code LA6743-4 is stored; the description in the expected value is supplied
            // by the DAL.
            Assert.Equal("LA6743-4 Su sedia a rotelle", stato.CapacitaMotoria.Code + " " + stato.CapacitaMotoria.Description);
            AnamnesiFamiliare anamnesi = (AnamnesiFamiliare)Assert.Single(_dal.GetAnamnesiFamiliare(g.ToString()));
            // The anamnesis text and the V17.4 risk's description are joined by "\n,\n" with a
            // trailing newline. The E11 risk does not appear.
            Assert.Equal("Padre iperteso\n,\nCardiopatia del padre\n", anamnesi.Narrativa);
        }

        [Fact]
        public void ImportsACdaLabReportAndReadsTheResultsBack()
        {
            Guid g = Archivio.Paziente("RSSMRA80A01H501U", "Rossi", "Mario");
            // This catalogue row is what maps 90.27.1 to a name, branca LAB and codice_dm96 90271;
            // Urea has no row.
            Archivio.Sql(_archivio.Db, "INSERT INTO tab_prestazioni VALUES ('90.27.1', '90271', 'BD9027', 'LAB')");

            _dal.ImportaRefertoFromCDA(XDocument.Parse(Referto), null, null);
            // Importing the same document twice must still leave only two results.
            _dal.ImportaRefertoFromCDA(XDocument.Parse(Referto), null, null);

            List<Record_Esami_Esiti> esiti = TestHelper.GetEsitiLaboratorioFromIdCDA("REF-1");
            Assert.Equal(2, esiti.Count);
            Record_Esami_Esiti glucosio = esiti.Single(e => e.codice_reg == "90.27.1"), urea = esiti.Single(e => e.codice_reg == "90.44.1");
            Assert.Equal(g, glucosio.codice);
            // The effectiveTime with its +0100 offset is stored converted to local time.
            Assert.Equal(new DateTimeOffset(2024, 1, 5, 10, 30, 0, TimeSpan.FromHours(1)).LocalDateTime, glucosio.data);
            // esito is 'S' for Glucosio, which has interpretation code H, and '' for Urea, which
            // has none.
            Assert.Equal("Glucosio LAB 90271 LA S A", string.Join(" ", glucosio.nome, glucosio.branca, glucosio.codice_dm96, glucosio.tipo, glucosio.esito, glucosio.myEsito.oTipo));
            analita a = Assert.Single(glucosio.analiti);
            // The reference range is rendered as low, the ÷ sign, then high.
            Assert.Equal("GLU 130 mg/dL H 60 ÷ 110", string.Join(" ", a.oCodice, a.oEsito, a.oMisura, a.oFlag, a.oRiferimento));
            Assert.Equal("", urea.esito);
            Assert.Equal("Urea 30 10 ÷ 50", string.Join(" ", urea.analiti.Single().oNome, urea.analiti.Single().oEsito, urea.analiti.Single().oRiferimento));
        }

        [Fact]
        public void ImportsACdaLabReportWithAnNreAndA15CharacterSsnNumber()
        {
            Archivio.Paziente("RSSMRA80A01H501U", "Rossi", "Mario");
            Guid altroEsito = Guid.NewGuid();
            // An existing result with the same code 90.44.1 but another codice_referto_sole must
            // survive the import untouched.
            Archivio.Sql(_archivio.Db, "INSERT INTO fpf_esami VALUES (@p0, '', ''); INSERT INTO fpf_esami_esiti (rowguid, id, codice_reg, codice_referto_sole) "
                + "VALUES (@p1, @p0, '90.44.1', 'ALTRO')", Guid.NewGuid(), altroEsito);
            // Two order ids are inserted ahead of effectiveTime; the test name calls them an NRE
            // and a 15-character SSN number.
            string referto = Referto.Replace("<effectiveTime", "<inFulfillmentOf><order><id root='2.16.840.1.113883.2.9.4.3.9' extension='080A01234567890'/>"
                + "<id root='2.16.840.1.113883.2.9.4.3.8' extension='080A00123456789'/></order></inFulfillmentOf><effectiveTime");

            _dal.ImportaRefertoFromCDA(XDocument.Parse(referto), null, null);

            Assert.Equal(2, TestHelper.GetEsitiLaboratorioFromIdCDA("REF-1").Count);
            Assert.Equal("ALTRO", Scalar("SELECT codice_referto_sole FROM fpf_esami_esiti WHERE rowguid = @p0", altroEsito));
        }

        [Fact]
        public void RejectsACdaItCannotPlace()
        {
            // No patient carries the fiscal code, so the import fails with INTDFD_14021 and an
            // inner message naming that code.
            DALException ignoto = Assert.Throws<DALException>(() => _dal.ImportaRefertoFromCDA(XDocument.Parse(Referto), null, null));
            Assert.Equal(DALException.ExceptionCode.INTDFD_14021, (DALException.ExceptionCode)ignoto.Code);
            Assert.StartsWith("Non esiste un paziente con codice fiscale RSSMRA80A01H501U", ignoto.InnerException.Message);

            // An empty recordTarget extension fails with a parameter saying the fiscal code was
            // not found.
            DALException senzaCf = Assert.Throws<DALException>(() => _dal.ImportaRefertoFromCDA(XDocument.Parse(Referto.Replace("RSSMRA80A01H501U", "")), null, null));
            Assert.Equal(new[] { ": il codice fiscale non è stato trovato" }, senzaCf.Parameters);
            DALException nullo = Assert.Throws<DALException>(() => _dal.ImportaRefertoFromCDA(null, null, null));
            Assert.Equal(DALException.ExceptionCode.INVALID_INPUT_PARAM, (DALException.ExceptionCode)nullo.Code);
        }

        [Fact]
        public void ReadsTheVaccinationReportingDate()
        {
            Guid rendicontata = Guid.NewGuid(), vuota = Guid.NewGuid();
            Archivio.Sql(_archivio.Db, "INSERT INTO fpf_immunizzazioni VALUES (@p0, '2023-10-02 00:00:00'), (@p1, '1800-01-01 00:00:00')", rendicontata, vuota);

            Assert.Equal(new DateTime(2023, 10, 2), _dal.GetDataRendicontazioneByIdRowGuid(rendicontata.ToString()));
            Assert.Null(_dal.GetDataRendicontazioneByIdRowGuid(vuota.ToString()));
            Assert.Null(_dal.GetDataRendicontazioneByIdRowGuid(Guid.NewGuid().ToString()));
            // Text that is not a GUID yields null rather than an exception.
            Assert.Null(_dal.GetDataRendicontazioneByIdRowGuid("non-guid"));
        }

        [Fact]
        public void ChecksTheCatalogue()
        {
            // No catalogue row is inserted here, so the match relies on the archive as Archivio
            // builds it.
            Assert.True(_dal.ExistPrestazione("90.27.1", "Glucosio"));
        }
    }
}
