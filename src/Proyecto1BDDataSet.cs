/*
 * Loads eleven lookup lists from a SQL Server database into an in-memory DataSet. The DataSet
 * starts with empty, column-less tables. Each adapter subclass only passes a table name to the
 * shared base. The base's Fill method runs a select of all columns against that name and writes
 * the rows into whatever DataTable the caller hands it. Nothing links a table property to its
 * adapter except the matching names, so a caller must pair them by hand.
 */
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace Proyecto1_BD
{
    /// <summary>
    /// DataSet with one table per lookup list of the window; each table has the name of its
    /// database table and is filled by the adapter of the same name.
    /// </summary>
    public class Proyecto1BDDataSet : DataSet
    {
        public Proyecto1BDDataSet()
        {
            // Names must be unique within the collection, because Tables.Add throws on a duplicate
            // name.
            foreach (string tabla in new string[] { "Membresias", "Clubes", "Familias", "Miembros", "EstilosNatacion",
                "Entrenadores", "Sesiones", "Distancias", "Campeonatos", "MetodosPago", "Competencias" })
            {
                Tables.Add(tabla);
            }
        }

        /// <summary>
        /// Each property looks the table up by name on every access, so it follows whatever table
        /// currently carries that name.
        /// </summary>
        public DataTable Membresias { get { return Tables["Membresias"]; } }
        public DataTable Clubes { get { return Tables["Clubes"]; } }
        public DataTable Familias { get { return Tables["Familias"]; } }
        public DataTable Miembros { get { return Tables["Miembros"]; } }
        public DataTable EstilosNatacion { get { return Tables["EstilosNatacion"]; } }
        public DataTable Entrenadores { get { return Tables["Entrenadores"]; } }
        public DataTable Sesiones { get { return Tables["Sesiones"]; } }
        public DataTable Distancias { get { return Tables["Distancias"]; } }
        public DataTable Campeonatos { get { return Tables["Campeonatos"]; } }
        public DataTable MetodosPago { get { return Tables["MetodosPago"]; } }
        public DataTable Competencias { get { return Tables["Competencias"]; } }
    }
}

namespace Proyecto1_BD.Proyecto1BDDataSetTableAdapters
{
    /// <summary>
    /// Fills a table of the DataSet with every row of the database table that the adapter names.
    /// </summary>
    public abstract class TablaTableAdapter
    {
        /// <summary>
        /// Read at construction of every adapter, so the named connection string must exist in the
        /// application configuration or creating any adapter fails.
        /// </summary>
        private string DBConn = ConfigurationManager.ConnectionStrings["Proyecto1_BD.Properties.Settings.Proyecto1BDConnectionString1"].ConnectionString;
        /// <summary>
        /// Used as-is in the query text, so it must be a bare table name.
        /// </summary>
        private string tabla;

        protected TablaTableAdapter(string tabla)
        {
            this.tabla = tabla;
        }

        /// <summary>
        /// Empties the table and fills it again; the adapter opens and closes the connection itself.
        /// </summary>
        public void Fill(DataTable dataTable)
        {
            // Clearing first makes a repeated Fill replace the rows; without it, the rows would be
            // appended again, since these tables have no primary key.
            dataTable.Clear();
            // The using blocks dispose the connection and adapter even when the query throws,
            // which leaves the table already cleared and empty.
            using (SqlConnection Cnn = new SqlConnection(DBConn))
            {
                using (SqlDataAdapter sda = new SqlDataAdapter("SELECT * FROM " + tabla, Cnn))
                {
                    // On a fresh table this also creates the columns from the query result, which
                    // is how the column-less tables get their schema.
                    sda.Fill(dataTable);
                }
            }
        }
    }

    public class MembresiasTableAdapter : TablaTableAdapter
    {
        /// <summary>
        /// Adding another list needs a subclass like this and the same name in the DataSet
        /// constructor.
        /// </summary>
        public MembresiasTableAdapter() : base("Membresias") { }
    }

    public class ClubesTableAdapter : TablaTableAdapter
    {
        public ClubesTableAdapter() : base("Clubes") { }
    }

    public class FamiliasTableAdapter : TablaTableAdapter
    {
        public FamiliasTableAdapter() : base("Familias") { }
    }

    public class MiembrosTableAdapter : TablaTableAdapter
    {
        public MiembrosTableAdapter() : base("Miembros") { }
    }

    public class EstilosNatacionTableAdapter : TablaTableAdapter
    {
        public EstilosNatacionTableAdapter() : base("EstilosNatacion") { }
    }

    public class EntrenadoresTableAdapter : TablaTableAdapter
    {
        public EntrenadoresTableAdapter() : base("Entrenadores") { }
    }

    public class SesionesTableAdapter : TablaTableAdapter
    {
        public SesionesTableAdapter() : base("Sesiones") { }
    }

    public class DistanciasTableAdapter : TablaTableAdapter
    {
        public DistanciasTableAdapter() : base("Distancias") { }
    }

    public class CampeonatosTableAdapter : TablaTableAdapter
    {
        public CampeonatosTableAdapter() : base("Campeonatos") { }
    }

    public class MetodosPagoTableAdapter : TablaTableAdapter
    {
        public MetodosPagoTableAdapter() : base("MetodosPago") { }
    }

    public class CompetenciasTableAdapter : TablaTableAdapter
    {
        public CompetenciasTableAdapter() : base("Competencias") { }
    }
}
