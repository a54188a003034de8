/*
 * Combines twenty-two IDAL* contracts into one interface, so a single implementing object answers
 * for patients, clinical diary, exemptions, users, agenda, diabetes, vaccinations, catalogue and
 * the rest, and adds a Close call and an InfoMessage event of its own.
 */
using valvivex.Integra.Common;
using System;

namespace valvivex.Integra.DAL
{
    public interface IDAL : IDALAnagrafica, 
                            IDALDiarioClinico, 
                            IDALBilanciDiSalute,
                            IDALEsenzioni,
                            IDALEsenzione,
                            IDALSceltaRevoca,
                            IDALUtenti,
                            IDALFlussiInformativi,
                            IDALAgenda,
                            IDALCertificatiMalattia,
                            IDALDiabete,
                            IDALStatistiche,
                            IDALPrestazioniExtra,
                            IDALAccessi,
                            IDALVaccinazioni,
                            IDALStiliDiVita,
                            IDALStatoPaziente,
                            IDALAnamnesi,
                            IDALPatientSummary,
                            IDALPrescrizioni,
                            IDALEsitiReferti,
                            IDALCatalogo
    {
        void Close();
        /// <summary>
        /// Uses the generic EventHandler pattern, so subscribers receive the sender and an
        /// InfoMessageArgs instance.
        /// </summary>
        event EventHandler<InfoMessageArgs> InfoMessage;
    }
}
