/*
 * Sets up the main window and routes its events to ten helper objects held in fields. The
 * constructor first builds the window from its markup. Then, for each helper, it assigns a
 * reference back to this window. For most helpers it also assigns the data set found under the
 * resource key proyecto1BDDataSet and one or more newly created table adapters. Last, it calls
 * that helper's Load_ methods. Every event handler below the constructor only forwards to one
 * helper method, so the real behaviour lives in those helper classes.
 */
using System.Windows;
using System.Windows.Controls;

namespace Proyecto1_BD
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// The field initializers create the helpers before the constructor body runs, so each one
        /// exists but has no window, data set or adapter until the constructor assigns them.
        /// </summary>
        private MiembrosC miembrosC = new MiembrosC();
        private EntrenadoresC entrenaC = new EntrenadoresC();
        private sesionesC sesionC = new sesionesC();
        private participantesC partC = new participantesC();
        private mejoresT mejoresTC = new mejoresT();
        private campeonatoC campC = new campeonatoC();
        private competenciaC compC = new competenciaC();
        private pagosC pagosC = new pagosC();
        private resCompC resC = new resCompC();
        private Consultas consultas = new Consultas();

        public MainWindow()
        {
            // This must run before any FindResource call, because it loads the markup that defines
            // the window's resources. FindResource throws when the key cannot be found.
            InitializeComponent();
            // Each block assigns a helper's members before the Load_ calls that follow. Moving a
            // Load_ call above its assignments would run it with those members still unset.
            miembrosC.window = this;
            // The cast requires the resource under this key to be a Proyecto1BDDataSet, otherwise
            // it throws InvalidCastException. Each adapter created below belongs to one helper
            // only.
            miembrosC.proyecto1BDDataSet = ((Proyecto1BDDataSet)(this.FindResource("proyecto1BDDataSet")));
            miembrosC.MembresiasTableAdapter = new Proyecto1_BD.Proyecto1BDDataSetTableAdapters.MembresiasTableAdapter();
            miembrosC.ClubesTableAdapter = new Proyecto1_BD.Proyecto1BDDataSetTableAdapters.ClubesTableAdapter();
            miembrosC.loadDias();
            miembrosC.Load_Miembros();
            miembrosC.Load_Membresias();
            miembrosC.Load_Clubes();
            miembrosC.Load_Familias();

            entrenaC.window = this;
            entrenaC.Load_Entrenadores();
            entrenaC.Load_Sexo();

            sesionC.window = this;
            sesionC.proyecto1BDDataSet = ((Proyecto1BDDataSet)(this.FindResource("proyecto1BDDataSet")));
            sesionC.proyecto1BDDataSetEstilosNatacionTableAdapter = new Proyecto1_BD.Proyecto1BDDataSetTableAdapters.EstilosNatacionTableAdapter();
            sesionC.proyecto1BDDataSetEntrenadoresTableAdapter = new Proyecto1_BD.Proyecto1BDDataSetTableAdapters.EntrenadoresTableAdapter();
            sesionC.Load_Estilos();
            sesionC.Load_Ayudantes();
            sesionC.Load_Sesiones();

            partC.window = this;
            // Here Load_Participantes runs before partC gets its data set and adapters, while
            // Load_Sesiones and Load_Miembros run after. Code moved between these methods has to
            // respect that order.
            partC.Load_Participantes();
            partC.proyecto1BDDataSet = ((Proyecto1BDDataSet)(this.FindResource("proyecto1BDDataSet")));
            partC.proyecto1BDDataSetSesionesTableAdapter = new Proyecto1_BD.Proyecto1BDDataSetTableAdapters.SesionesTableAdapter();
            partC.proyecto1BDDataSetMiembrosTableAdapter = new Proyecto1_BD.Proyecto1BDDataSetTableAdapters.MiembrosTableAdapter();
            partC.Load_Sesiones();
            partC.Load_Miembros();
            partC.Load_AsistOpciones();

            mejoresTC.window = this;
            mejoresTC.proyecto1BDDataSet = ((Proyecto1BDDataSet)(this.FindResource("proyecto1BDDataSet")));
            mejoresTC.proyecto1BDDataSetDistanciasTableAdapter = new Proyecto1_BD.Proyecto1BDDataSetTableAdapters.DistanciasTableAdapter();
            mejoresTC.Load_MejoresTiempos();
            mejoresTC.Load_Distancias();

            // campC is given only the window reference, with no data set or adapter, before its
            // single load.
            campC.window = this;
            campC.Load_Campeonatos();

            compC.window = this;
            compC.proyecto1BDDataSet = ((Proyecto1BDDataSet)(this.FindResource("proyecto1BDDataSet")));
            compC.proyecto1BDDataSetCampeonatosTableAdapter = new Proyecto1_BD.Proyecto1BDDataSetTableAdapters.CampeonatosTableAdapter();
            compC.Load_Competencias();
            compC.Load_Camps();

            pagosC.window = this;
            pagosC.proyecto1BDDataSet = ((Proyecto1BDDataSet)(this.FindResource("proyecto1BDDataSet")));
            pagosC.proyecto1BDDataSetMetodosPagoTableAdapter = new Proyecto1_BD.Proyecto1BDDataSetTableAdapters.MetodosPagoTableAdapter();
            pagosC.Load_Metodos();
            pagosC.Load_Pagos();

            resC.window = this;
            resC.proyecto1BDDataSet = ((Proyecto1BDDataSet)(this.FindResource("proyecto1BDDataSet")));
            resC.proyecto1BDDataSetCompetenciasTableAdapter = new Proyecto1_BD.Proyecto1BDDataSetTableAdapters.CompetenciasTableAdapter();
            resC.Load_Resultados();
            resC.Load_Competencias();

            // consultas gets only the window and loads nothing at startup. Its loads run only from
            // the last two click handlers.
            consultas.window = this;

        }

        // Miembros
        private void dataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            miembrosC.selectionChanged();
        }
        private void modificar_Click(object sender, RoutedEventArgs e)
        {
            miembrosC.modificarFunc();
        }

        /// <summary>
        /// The new button only calls LimpiarCampos. Adding a record happens only in agregarClick.
        /// </summary>
        private void NuevoBtn_Click(object sender, RoutedEventArgs e)
        {
            miembrosC.LimpiarCampos();
        }

        private void agregarClick(object sender, RoutedEventArgs e)
        {
            miembrosC.agregarFunc();
        }

        // Entrenadores
        private void entrenaDB_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            entrenaC.SelectionChanged();
        }

        /// <summary>
        /// Same pattern as the block above, but entrenaC also has a delete action.
        /// </summary>
        private void entrenaNuevoBtn_Click(object sender, RoutedEventArgs e)
        {
            entrenaC.LimpiarCampos();
        }

        private void entrenaAddClick(object sender, RoutedEventArgs e)
        {
            entrenaC.agregarEntrenador();
        }

        private void entrenaMod_Click(object sender, RoutedEventArgs e)
        {
            entrenaC.modificarEntrenador();
        }

        private void entrenaBorrar_Click(object sender, RoutedEventArgs e)
        {
            entrenaC.borrarEntrenador();
        }

        // Sesiones

        private void sesionDB_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            sesionC.selectionChanged();
        }

        private void sesionNuevoBtn_Click(object sender, RoutedEventArgs e)
        {
            sesionC.Limpiar_Campos();
        }

        private void sesionAddClick(object sender, RoutedEventArgs e)
        {
            sesionC.agregarSesion();
        }

        private void sesionBorrarClick(object sender, RoutedEventArgs e)
        {
            sesionC.borrarSesion();
        }

        // Participantes
        private void participantesDB_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            partC.selectionChanged();
        }

        private void participaLimpiarBtn_Click(object sender, RoutedEventArgs e)
        {
            partC.Limpiar_Campos();
        }

        private void participanteAddClick(object sender, RoutedEventArgs e)
        {
            partC.agregarParticipante();
        }

        private void participanteMod_Click(object sender, RoutedEventArgs e)
        {
            partC.modificarParticipante();
        }
        // Tiempos
        private void mejoresTDB_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            mejoresTC.selectionChanged();
        }
        private void mejoresTLimpiarBtn_Click(object sender, RoutedEventArgs e)
        {
            mejoresTC.Limpiar_Campos();
        }
        private void mejoresTAddClick(object sender, RoutedEventArgs e)
        {
            mejoresTC.agregarTiempo();
        }
        private void mejoresTModClick(object sender, RoutedEventArgs e)
        {
            mejoresTC.modificarTiempo();
        }
        // Campeonatos
        private void campAddClick(object sender, RoutedEventArgs e)
        {
            campC.agregarCamp();
        }
        private void campLimpiarClick(object sender, RoutedEventArgs e)
        {
            campC.Limpiar_Campos();
        }
        // Competencias

        private void compAddClick(object sender, RoutedEventArgs e)
        {
            compC.agregarCompe();
        }
        private void compBorrarClick(object sender, RoutedEventArgs e)
        {
            compC.borrarComp();
        }
        private void compLimpiarClick(object sender, RoutedEventArgs e)
        {
            compC.Limpiar_Campos();
        }
        private void competenciasDG_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            compC.selectionChanged();
        }

        // Pagos

        private void pagosLimpiarClick(object sender, RoutedEventArgs e)
        {
            pagosC.Limpiar_Campos();
        }
        private void pagosAddClick(object sender, RoutedEventArgs e)
        {
            pagosC.agregarPago();
        }

        // Resultados

        private void resCompLimpiar_Click(object sender, RoutedEventArgs e)
        {
            resC.Limpiar_Campos();
        }

        private void resCompAdd_Click(object sender, RoutedEventArgs e)
        {
            resC.agregarResultado();
        }

        /// <summary>
        /// Load_ResEspecifico runs only on this click, unlike Load_Resultados and
        /// Load_Competencias, which already ran in the constructor.
        /// </summary>
        private void resEspecificaClick(object sender, RoutedEventArgs e)
        {
            resC.Load_ResEspecifico();
        }

        /// <summary>
        /// Load_Familiares is called only from here, never at startup.
        /// </summary>
        private void familiaresBuscarClick(object sender, RoutedEventArgs e)
        {
            consultas.Load_Familiares();
        }

        /// <summary>
        /// Load_MejoresTiemp on consultas is called only from this click. It is a different method
        /// from Load_MejoresTiempos, which mejoresTC ran in the constructor.
        /// </summary>
        private void consulta3Click(object sender, RoutedEventArgs e)
        {
            consultas.Load_MejoresTiemp();
        }
    }
}
