/*
 * Supplies service endpoint lookups for the SISS region. The factory returns a development or a
 * live IServiceRegistry, depending on the Environment app setting. The development registry is a
 * fixed in-memory table of identifiers of the form "prefix.operation". Each identifier is paired
 * with a local endpoint and a schema namespace, and lookups use the identifier alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace valvivex.CareMap.Proxy.Client
{
	public class SISSServiceRegistryFactory: ServiceRegistryFactoryBase
	{
		public override IServiceRegistry Get()
		{
		    // The comparison ignores case through ToLower. A missing setting gives null, fails the
		    // comparison and selects the live registry. A new registry object is built on every
		    // call.
		    if (System.Configuration.ConfigurationManager.AppSettings["Environment"]?.ToLower() == "development") {
				return new SISSServiceRegistryDevelopment();
			}
			return new SISSServiceRegistryLive();
		}
	}

	class SISSServiceRegistryDevelopment : IServiceRegistry
	{
		/// <summary>
		/// In each row, Item1 is an empty string, Item2 the service identifier, Item3 the endpoint
		/// returned first by Resolve, and Item4 the schema namespace returned second.
		/// </summary>
		readonly List<Tuple<string, string, string, string>> registry = new List<Tuple<string, string, string, string>>();
		public SISSServiceRegistryDevelopment()
		{
			// Lookups scan rows in insertion order, so where an identifier appears more than once,
			// the row added first answers.
			registry.Add( new Tuple<string, string, string, string>("", "ICCE.identificaCittadinoEsteso", "http://myapp/identificaCittadinoEsteso", "http://www.crs.lombardia.it/schemas/DCSanita/ICCE/2017-01/identificaCittadinoEsteso/"));
			registry.Add( new Tuple<string, string, string, string>("", "GCI.verificaConsenso", "http://myapp/verificaConsenso", "http://www.crs.lombardia.it/schemas/DCSanita/GCI/2007-01/verificaConsenso/"));
			registry.Add( new Tuple<string, string, string, string>("", "GPC.verificaArruolabilita", "http://myapp/verificaArruolabilita", "http://www.crs.lombardia.it/schemas/DCSanita/GPC/2017-01/verificaArruolabilita/"));
			registry.Add( new Tuple<string, string, string, string>("", "GPC.ottieniPatologieSecondarie", "http://myapp/ottieniPatologieSecondarie", "http://www.crs.lombardia.it/schemas/DCSanita/GPC/2018-01/ottieniPatologieSecondarie/"));
			registry.Add( new Tuple<string, string, string, string>("", "GPC.prenotaArruolamento", "http://myapp/prenotaArruolamento", "http://www.crs.lombardia.it/schemas/DCSanita/GPC/2017-01/prenotaArruolamento/"));
			registry.Add( new Tuple<string, string, string, string>("", "GPC.rifiutaArruolamento", "http://myapp/rifiutaArruolamento", "http://www.crs.lombardia.it/schemas/DCSanita/GPC/2017-01/rifiutaArruolamento"));
			registry.Add( new Tuple<string, string, string, string>("", "GPC.prendiInCarico", "http://myapp/prendiInCarico", "http://www.crs.lombardia.it/schemas/GPC/2017-01/prendiInCarico"));
			registry.Add( new Tuple<string, string, string, string>("", "GPC.consultaStato", "http://myapp/consultaStato", "http://www.crs.lombardia.it/schemas/DCSanita/GPC/2017-01/consultaStato"));
			registry.Add( new Tuple<string, string, string, string>("", "GPC.aggiornaPAI", "http://myapp/aggiornaPAI", "http://www.crs.lombardia.it/schemas/GPC/2017-01/aggiornaPAI"));
			registry.Add( new Tuple<string, string, string, string>("", "GPC.disarruola", "http://myapp/disarruola", "http://www.crs.lombardia.it/schemas/GPC/2017-01/disarruola"));
			registry.Add( new Tuple<string, string, string, string>("", "GPC.verificaPresaInCaricoAttiva", "http://myapp/verificaPresaInCaricoAttiva", "http://www.crs.lombardia.it/schemas/DCSanita/GPC/2017-01/verificaPresaInCaricoAttiva"));
			registry.Add( new Tuple<string, string, string, string>("", "GPC.sostituisciPAI", "http://myapp/sostituisciPAI", "http://www.crs.lombardia.it/schemas/GPC/2017-01/sostituisciPAI"));
			registry.Add( new Tuple<string, string, string, string>("", "GPC.annullaPAI", "http://myapp/annullaPAI", "http://www.crs.lombardia.it/schemas/GPC/2017-01/annullaPAI"));
			registry.Add( new Tuple<string, string, string, string>("", "GPC.prendiInCarico", "http://myapp/archiviaDocumenti", "http://www.crs.lombardia.it/schemas/DCSanita/GPC/2017-01/prendiInCarico"));
		    registry.Add( new Tuple<string, string, string, string>("", "GPC.annullaArruolamento", "http://myapp/annullaArruolamento", "http://www.crs.lombardia.it/schemas/DCSanita/GPC/2017-01/annullaArruolamento"));
			registry.Add( new Tuple<string, string, string, string>("", "SA.rilevaCartaCittadino", "http://myapp/rilevaCartaCittadino", "http://www.crs.lombardia.it/schemas/CRS-SISS/SA/2009-01/rilevaCartaCittadino"));
			registry.Add( new Tuple<string, string, string, string>("", "SA.ottieniCredenzialeInChiaro", "http://myapp/ottieniCredenzialeInChiaro", "http://www.crs.lombardia.it/schemas/CRS-SISS/SA/2005-01/ottieniCredenzialeInChiaro"));
			registry.Add( new Tuple<string, string, string, string>("", "SA.firmaEMarcaDocumenti", "http://myapp/firmaEMarcaDocumenti", "http://www.crs.lombardia.it/schemas/CRS-SISS/SA/2009-01/firmaEMarcaDocumenti/"));
		    registry.Add( new Tuple<string, string, string, string>("", "DCE.validaFlusso", "http://myapp/validaFlusso", "http://www.crs.lombardia.it/schemas/DCSanita/DCE/2017-11/validaFlusso/"));
		    registry.Add( new Tuple<string, string, string, string>("", "RP.archiviaDocumenti", "http://myapp/archiviaDocumenti", "http://www.crs.lombardia.it/schemas/CSLS/RP/2013-02/archiviaDocumenti/"));
			registry.Add( new Tuple<string, string, string, string>("", "RP.aggiornaURIDocumento", "http://myapp/aggiornaURIDocumento", "http://www.crs.lombardia.it/schemas/CSLS/RP/2009-01/aggiornaURIDocumento/"));
		}
		
		/// <summary>
		/// True when any row has this identifier. asl is not consulted, so every value of it gives
		/// the same answer.
		/// </summary>
		public bool Exist(string asl, string serviceIdentifier)
		{
			return registry.Any( r => r.Item2 == serviceIdentifier);
		}
		
		/// <summary>
		/// Returns the endpoint and namespace of the first row whose identifier matches. For
		/// example, "GPC.consultaStato" gives its consultaStato endpoint and namespace. An unknown
		/// identifier still yields a Tuple holding two nulls instead of null, so a caller must
		/// check the items rather than the tuple.
		/// </summary>
		public Tuple<string, string> Resolve(string asl, string serviceIdentifier)
		{
			var service = registry.FirstOrDefault( r => r.Item2 == serviceIdentifier);
			return new Tuple<string, string>(service?.Item3, service?.Item4) ;
		}
	}
}
