using System;
using System.IO;
using System.Reflection;

namespace VelveLor.Helpers
{
    // La parte pura (que no toca ningún estado global) vive como static
    // internal para poder testearse aislada.
    internal static class ResolucionDeEnsamblados
    {
        // Librerías que se distribuyen junto a IXVEVEL y que se resuelven
        // desde su propia carpeta.
        internal static readonly string[] LibreriasPropias = new[]
        {
            "IXVEVEL",
            "ClosedXML",
            "DocumentFormat.OpenXml",
            "ExcelNumberFormat",
            "Irony",
            "LogicNP.CryptoLicensing.Generator",
            "Newtonsoft.Json",
            "SixLabors.Fonts",
            "XLParser",
        };

        // Devuelve la ruta (archivo) en la que se confía que está el ensamblado
        // pedido, o null si no. Es la misma lógica que Resolver pero sin cargar
        // nada, para poder probarla sin efectos secundarios.
        internal static string ArchivoParaResolver(
            string nombrePedido,
            Assembly quienPregunta,
            string carpeta)
        {
            if (string.IsNullOrEmpty(nombrePedido) || string.IsNullOrEmpty(carpeta))
                return null;

            AssemblyName demanda;
            try { demanda = new AssemblyName(nombrePedido); }
            catch { return null; }

            if (!EsLibreriaPropia(demanda.Name)) return null;
            if (!PreguntaNuestra(quienPregunta, carpeta)) return null;

            string archivo = Path.Combine(carpeta, demanda.Name + ".dll");
            if (!File.Exists(archivo)) return null;
            if (!VersionCoincide(demanda, archivo)) return null;

            return archivo;
        }

        // Carga el ensamblado o devuelve null. LoadFrom, no Assembly.Load,
        // porque se trata de una ruta concreta.
        internal static Assembly Resolver(
            string nombrePedido,
            Assembly quienPregunta,
            string carpeta)
        {
            try
            {
                string archivo = ArchivoParaResolver(nombrePedido, quienPregunta, carpeta);
                return archivo == null ? null : Assembly.LoadFrom(archivo);
            }
            catch
            {
                return null;
            }
        }

        // Nombre de ensamblado está OrdinalIgnoreCase, así que "ClosedXML" y
        // "closedxml" se consideran iguales aquí sin nombrarlo dos veces.
        internal static bool EsLibreriaPropia(string nombreSimple)
        {
            return !string.IsNullOrEmpty(nombreSimple)
                && System.Linq.Enumerable.Contains(
                     LibreriasPropias,
                     nombreSimple, System.StringComparer.OrdinalIgnoreCase);
        }

        // El pedido lo hizo otro ensamblado nuestro, no el host (AutoCAD.exe)
        // ni nada completamente fuera de la instalación, aunque resuelva vía la
        // misma carpeta.
        internal static bool PreguntaNuestra(Assembly quienPregunta, string carpeta)
        {
            if (quienPregunta == null) return true; // llamador no identificable: seguimos
            try
            {
                string ruta = quienPregunta.Location;
                if (string.IsNullOrEmpty(ruta)) return false;
                return string.Equals(
                    Path.GetFullPath(Path.GetDirectoryName(ruta)).TrimEnd('\\'),
                    Path.GetFullPath(carpeta).TrimEnd('\\'),
                    StringComparison.OrdinalIgnoreCase);
            }
            catch { return false; }
        }

        // Sin versión en el pedido cuenta como coincidencia; si la hay hay que
        // comparar.
        internal static bool VersionCoincide(AssemblyName pedido, string archivo)
        {
            if (pedido == null) return false;
            if (pedido.Version == null) return true;

            try
            {
                var meta = AssemblyName.GetAssemblyName(archivo);
                return meta.Version == pedido.Version;
            }
            catch
            {
                // Metadatos ilegibles cuentan como versión no coincidente.
                return false;
            }
        }
    }
}
