using System;
using System.Collections.Generic;
using System.IO;

namespace AGK_Translation_Loader
{
    /// <summary>
    /// Textos da interface lidos de AGE_I18N.txt, ao lado da biblioteca (chave=texto por linha; \r\n escrito no texto vira quebra de linha).
    /// Uma chave desconhecida volta como foi dada.
    /// </summary>
    public static class I18n
    {
        private static Dictionary<string, string> _textos;

        public static string TXT(string key)
        {
            if (_textos == null)
            {
                var textos = new Dictionary<string, string>();
                string arq = Path.Combine(Path.GetDirectoryName(typeof(I18n).Assembly.Location), "AGE_I18N.txt");
                if (File.Exists(arq))
                {
                    foreach (string linha in File.ReadAllLines(arq))
                    {
                        int i = linha.IndexOf('=');
                        if (linha.StartsWith("@") && i > 0) textos[linha.Substring(0, i)] = linha.Substring(i + 1).Replace("\\r\\n", "\r\n");
                    }
                }
                _textos = textos;
            }
            return _textos.TryGetValue(key, out string txt) ? txt : key;
        }
    }
}
