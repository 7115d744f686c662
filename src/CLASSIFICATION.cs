using System.Collections.Generic;

namespace AGE
{
    /// <summary>Classificação de um objeto (código, cliente, fazenda, talhão, tipo e grupo).</summary>
    public class APObject
    {
        public string Code { get; set; }
        public string Client { get; set; }
        public string Farm { get; set; }
        public string Field { get; set; }
        public string Type { get; set; }
        public string Group { get; set; }
    }

    /// <summary>Arquivo de classificação (AGE_CLA_FILENAME), gravado em JSON.</summary>
    public class CLASSIFICATION_DATA
    {
        public List<APObject> APObjects = new List<APObject>();
    }

    /// <summary>Faixas temáticas da legenda.</summary>
    public class LEGEND_DATA
    {
    }
}
