/*
 * Tests for the environment helpers: reading display names and annotations from an enum attribute
 * and mapping text back to an enum member, building file names that FileNameEngine shortens to a
 * length limit, and FloatArrayMap1D viewing a 2-D float table as one row-major sequence that
 * writes through to the table.
 */
using System;
using EnvironmentVariables;
using Xunit;

namespace Tests.EnvironmentVariables
{
    public class EnvironmentVariablesTests
    {
        /// <summary>
        /// Covers the three attribute cases: name with annotation, name only, and no attribute at
        /// all.
        /// </summary>
        public enum Shade
        {
            [EnumPropertyDisplayName("Light grey", "a pale shade")]
            LightGrey,
            [EnumPropertyDisplayName("Dark")]
            Dark,
            Plain
        }

        [Fact]
        public void EnumDisplayNamesAnnotationsAndReverseLookup()
        {
            Assert.Equal("ABSciex", EnumPropertyDisplayName.GetDisplayName(EnumMassSpecFileTypes.Absciex));
            Assert.Equal(EnumMassSpecFileTypes.Absciex, EnumPropertyDisplayName.GetValueFromDescription<EnumMassSpecFileTypes>("ABSciex"));

            Assert.Equal("Light grey", EnumPropertyDisplayName.GetDisplayName(Shade.LightGrey));
            Assert.Equal("a pale shade", EnumPropertyDisplayName.GetAnnotation(Shade.LightGrey));
            // A name-only attribute gives an empty annotation, while a member with no attribute
            // gets its member name back instead.
            Assert.Equal("", EnumPropertyDisplayName.GetAnnotation(Shade.Dark));
            // Without the attribute both fall back to the member name.
            Assert.Equal("Plain", EnumPropertyDisplayName.GetDisplayName(Shade.Plain));
            Assert.Equal("Plain", EnumPropertyDisplayName.GetAnnotation(Shade.Plain));
        }

        [Theory]
        [InlineData("Dark", Shade.Dark)]
        [InlineData("Plain", Shade.Plain)]
        public void ValueFromDescriptionMatchesDisplayNameOrPlainMemberName(string text, Shade expected)
        {
            Assert.Equal(expected, EnumPropertyDisplayName.GetValueFromDescription<Shade>(text));
        }

        [Fact]
        public void ValueFromDescriptionRejectsUnknownTextAndNonEnumTypes()
        {
            // An annotated member is found only by its display name.
            Assert.Throws<ArgumentException>(() => EnumPropertyDisplayName.GetValueFromDescription<Shade>("LightGrey"));
            // Text that matches no member raises ArgumentException, while a type argument that is
            // not an enum raises InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => EnumPropertyDisplayName.GetValueFromDescription<int>("Dark"));
        }

        [Fact]
        public void FileNameEngineShortensVariablePartsToTheLengthLimit()
        {
            // Trace: "run" 3 + "_" + "experimentname" 14 + "_" + "samplelong" 10 + ".raw" 4 = 33;
            // each variable part loses 4, leaving "experiment" (10) and "lelong" (6), so the name
            // is exactly 25.
            FileNameEngine engine = new FileNameEngine(25);
            engine.AddFixedElement("run");
            engine.AddVariableElement("experimentname", VariableCutType.CUT_END);
            engine.AddVariableElement("samplelong", VariableCutType.CUT_FRONT);

            // 33 characters in full: the excess of 8 is split 4/4; CUT_END keeps the start, CUT_FRONT the end.
            Assert.Equal("run_experiment_lelong.raw", engine.BuildPreferedFileName(".raw"));

            engine.Reset();
            // The ':' is replaced by '_' in the built name.
            engine.AddFixedElement("a:b");
            Assert.Equal("a_b.txt", engine.BuildPreferedFileName(".txt"));
        }

        [Fact]
        public void FileNameEngineDropsAPartShorterThanItsShareWithItsSeparator()
        {
            // 254 minus a 240-character folder leaves 14 for the name.
            FileNameEngine engine = new FileNameEngine(new string('d', 240));
            engine.AddFixedElement("A");
            engine.AddVariableElement("xy");
            engine.AddVariableElement("abcdefgh");
            // The result is 13 characters, one under the 14-character room, because dropping "xy"
            // also drops the separator in front of it.
            engine.AddVariableElement("12345678");

            // 24 characters, excess 10: "xy" gives up both characters, the other two 4 each.
            Assert.Equal("A_abcd_1234.d", engine.BuildPreferedFileName(".d"));
        }

        [Fact]
        public void FloatArrayMapViewsTheTableRowByRow()
        {
            // Two rows of three; in row-major order index i maps to row i / 3 and column i % 3, so
            // index 3 is table[1, 0].
            float[,] table = { { 1, 2, 3 }, { 4, 5, 6 } };
            FloatArrayMap1D map = new FloatArrayMap1D(table);

            Assert.Equal(6, map.Length);
            Assert.Equal(new float[] { 1, 2, 3, 4, 5, 6 }, new[] { map[0], map[1], map[2], map[3], map[4], map[5] });
            Assert.Equal(6, map[1, 2]);

            // Writing through the map changes the table itself, and Assert.Same shows the map
            // holds that very array rather than a copy.
            map[3] = 9;
            Assert.Equal(9, table[1, 0]);
            Assert.Same(table, map.OriginalData);
        }
    }
}
