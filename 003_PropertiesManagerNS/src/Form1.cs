/*
 * Sets up a window showing one sample settings profile whose fields are grouped under
 * 'Preprocessing' and 'Management'. It tries to load saved values from test.prop and displays the
 * resulting profile in a docked PropertiesProfilePanel. The three selection-method classes are the
 * objects a ChoiceProperty chooses among, and any property fields they carry appear as
 * sub-properties of the selected one.
 */
using PropertiesManagerNS.GUIElements;
using PropertiesManagerNS.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using EnvironmentVariables;

namespace PropertiesManagerNS
{
    partial class Form1 : Form
    {
        public class NONE :SelectionMethod
        {
            /// <summary>
            /// Because NONE carries this StringProperty field, choosing NONE exposes a Username
            /// sub-property through the reflection in PropertiesCollection.parse; FILO and FIFO
            /// declare no such fields of their own.
            /// </summary>
            public StringProperty username = new StringProperty("DEMO", "Username");

            public override string ToString()
            {
                return "NONE";
            }
        }

        public class FILO:SelectionMethod
        {

            public override string ToString()
            {
                return "FILO";
            }
        }
        public class FIFO:SelectionMethod
        {
            public override string ToString()
            {
                return "FIFO";
            }
        }

        public class DefaultProfile : AbstractPropertiesProfile
        {
            /// <summary>
            /// Left unset here and built in the constructor, which runs after the other field
            /// initializers.
            /// </summary>
            [CollectionProperty("Preprocessing", null, true)]
            private ChoiceProperty selectionMethod;



            [CollectionProperty("Preprocessing", null, true)]
            private IntProperty p1 = new IntProperty(4, "Processors to use:");
            [CollectionProperty("Preprocessing", null, true)]
            private StringProperty username = new StringProperty("", "Username");
            [CollectionProperty("Preprocessing", null, true)]
            private DoubleProperty mzWindow = new DoubleProperty(2.5, "MZ Window");
            [CollectionProperty("Preprocessing", null, true)]
            private DoubleProperty mzWindow2 = new DoubleProperty(1.5, "MZ Window 2");
            [CollectionProperty("Management", null, true)]
            private DoubleProperty buffer = new DoubleProperty(5.1, "Buffer");

            [CollectionProperty("Management", null, true)]
            private BoolProperty multicore = new BoolProperty(true, "Use Multicore");



            public DefaultProfile()
            {
                NONE none = new NONE();
                FILO fi = new FILO();
                FIFO f = new FIFO();
                List<object> choices = new List<object>();
                choices.Add(none);
                choices.Add(fi);
                choices.Add(f);
                // NONE is already in the array, so the ChoiceProperty does not add it again; the
                // list is [NONE, FILO, FIFO] with NONE selected.
                selectionMethod = new ChoiceProperty(none, "Selection Method", null, choices.ToArray());

            }
            protected override void init()
            {
            }

            protected override SoftwareVersionType getSoftwareVersion()
            {
                return SoftwareVersionType.V1_canada;
            }
            public override string defaultDestination()
            {
                // The same relative path the window constructor loads from.
                return @"test.prop";
            }
            public override string getName()
            {
                return "General Properties";
            }

            public override bool allowUserSchemas()
            {
                return true;
            }

            protected override string doGetSchemasDir()
            {
                // Relative to the working directory, matching the schema directory passed to
                // DefaultSettingsSchemaManager.BuildInstance in Main.
                return ".";
            }
        }



        public Form1()
        {
            InitializeComponent();
            AbstractPropertiesProfile pp = new DefaultProfile();
            // A null result keeps the freshly built defaults; a non-null result of another profile
            // type makes this cast throw.
            AbstractPropertiesProfile deserialized = (DefaultProfile)ProfileSerializer.deserializeProfile(@"test.prop");
            if (deserialized != null)
            {
                pp = deserialized;
            }
            PropertiesProfilePanel panel = new PropertiesProfilePanel(new AbstractPropertiesProfile[] { pp }, SoftwareVersionType.NONE, true, true);
            panel.Dock = DockStyle.Fill;
            this.Controls.Add(panel);
        }

        string[] keys = { "Peak Detection", "RT Recalibration", "Preprocessing", "Scoring", "Validation", "Logging", "Generel", "Analysis", "Pipeline" };




    }
}
