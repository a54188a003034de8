/*
 * Declares the abstract contract for classes that import a CDA report supplied as a parsed
 * XDocument.
 */
using valvivex.Integra.Model.Windows;
using System.Windows.Forms;
using System.Xml.Linq;
using DFDDB_core;
using valvivex.CDA.Reader.PublicCatalogs;
using valvivex.CDA.Reader;
using System.Xml;


internal abstract class CDAImporter
{
    internal abstract void ImportaRefertoCDA(System.Xml.Linq.XDocument CDAdocument);
}
