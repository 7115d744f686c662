/*
 * Plain classes with public fields that carry a dialog's answer back to the host. Only BREAK_RET,
 * TURNS_RET and MEMORIAL_RET have fields; every other class here is empty. In those three, RETURN
 * holds the button code named in the class summary, so a host reads it before trusting the other
 * fields.
 */
using System.Collections.Generic;

namespace AGE
{
    // Retornos dos diálogos, lidos pelo programa hospedeiro através de AGENGINE._xxxRet.

    /// <summary>BREAK: RETURN 1 = Aplicar, 0 = Cancelar.</summary>
    public class BREAK_RET
    {
        /// <summary>
        /// A fresh object, with no field set, reads as Cancelar, because RETURN starts at 0.
        /// Criterio and Round start as null.
        /// </summary>
        public int RETURN;
        public string Criterio;
        public double Distancia;
        public int Vertices;
        public double Angulo;
        public string Round;
    }

    /// <summary>TURNS: RETURN 1 = Aplicar, 2 = Cortar, 0 = Sair.</summary>
    public class TURNS_RET
    {
        /// <summary>
        /// Starts at 0, which is Sair, so an object that was never filled in reads as leaving
        /// without a change.
        /// </summary>
        public int RETURN;
        public double RG;
        public double AFA;
        public int STEP;
        public bool JOIN;
        public bool DEL;
        public double ESPV;
        public bool SNA;
        public bool M135;
        public int PAT;
    }

    /// <summary>MEMORIAL: RETURN 1 = Desenhar, 2 = Origem, 0 = Sair.</summary>
    public class MEMORIAL_RET
    {
        public int RETURN;
        /// <summary>
        /// DADOS and ORIGEM are null until the dialog assigns them, so a host reading a fresh
        /// MEMORIAL_RET checks for null before walking them. DADOS is a list of rows, each row a
        /// list of string cells.
        /// </summary>
        public List<List<string>> DADOS;
        public List<double> ORIGEM;
    }

    // Retornos de diálogos que não fazem parte desta biblioteca.
    public class ADHERE_RET { }
    /// <summary>
    /// These classes, like ADHERE_RET above, have no members, so an instance carries nothing but
    /// its type.
    /// </summary>
    public class AEC_RET { }
    public class ANIMATION_RET { }
    public class ARC2SEG_RET { }
    public class BEZIER_RET { }
    public class BREAXTEND_RET { }
    public class BRUSHES_RET { }
    public class BUFFER_RET { }
    public class CLASSIFICATION_RET { }
    public class CONNECT_RET { }
    public class COORDINATES_RET { }
    public class CROP_RET { }
    public class CVG2LIN_RET { }
    public class CVG2PTS_RET { }
    public class DTM_RET { }
    public class FIXLINES_RET { }
    public class FURROWS_RET { }
    public class GRID_RET { }
    public class HEADLANDS_RET { }
    public class IMAGEORREF_RET { }
    public class LEGENDA_RET { }
    public class LOGISTICS_RET { }
    public class MANAGER_RET { }
    public class MAPGRID_RET { }
    public class MIDLINES_RET { }
    public class NUMBERING_RET { }
    public class OBSTACLES_RET { }
    public class OPTIMIZATION_RET { }
    public class OVERLAP_RET { }
    public class PARALLELISM_RET { }
    public class PIVOTLINES_RET { }
    public class PIVOT_RET { }
    public class PUBLISH_RET { }
    public class REFUEL_RET { }
    public class ROADS_RET { }
    public class SCALES_RET { }
    public class SIMPLIFY_RET { }
    public class SMOOTHING_RET { }
    public class SOBREP_RET { }
    public class SPACING_RET { }
    public class SPLIT_RET { }
    public class STATISTICS_RET { }
    public class SURFACE_RET { }
    public class TEMACONT_RET { }
    public class TOOCLOSE_RET { }
    public class TRAMPLING_RET { }
    public class TRIM_RET { }
    public class VERTICES_RET { }
}
