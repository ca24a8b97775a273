/*
 * Holds a fixed set of named Guid values, one per product, electrical, performance or acoustic
 * attribute, for other code to use as stable keys. Each member is a get-only auto-property with an
 * initializer, so its Guid is parsed once when the class is first used. Every later read returns
 * that same value. Because callers compare by the Guid and not by the property name, renaming a
 * property is harmless, but editing a Guid string yields a different key that no longer matches
 * anything recorded under the old one.
 */
using System;

namespace Mivatra.Revit.Parameters
{
    /// <summary>
    /// The class is static and internal, so it is never instantiated and is visible only inside
    /// this assembly. A new entry needs its own fresh Guid, because reusing an existing string
    /// would make two names resolve to the same key.
    /// </summary>
    internal static class ParameterIds
    {
        /// <summary>
        /// The Guid(string) constructor throws FormatException on a malformed string. In a static
        /// initializer that surfaces as a TypeInitializationException on first access to any member
        /// of the class, not only the faulty one.
        /// </summary>
        public static Guid Location { get; } = new Guid("844826fc-e1b9-4f9f-8563-09086f90f547");

        public static Guid ComponentID { get; } = new Guid("44b0618b-d6fd-4850-aaec-74d7d44a5902");

        /// <summary>
        /// The identification keys (product code, serial, order and quote numbers) are independent
        /// of one another, each with its own Guid.
        /// </summary>
        public static Guid ProductCode { get; } = new Guid("7344e8cd-1749-42c0-8b3d-2151e5de0a34");

        public static Guid SerialNumber { get; } = new Guid("cdafdf06-7a58-4c1f-820f-264a9d5af216");

        public static Guid OrderNumber { get; } = new Guid("642d3417-63ca-47a0-af3b-12c1bfe7e6e9");

        public static Guid QuoteNumber { get; } = new Guid("edf4852e-9f02-4abd-a69a-36259c6cb810");

        /// <summary>
        /// The design-point keys (AirFlowDesign, StaticPressureDesign) are separate from the plain
        /// AirFlow and StaticPressure keys further down, so a design value and an operating value
        /// never share a key.
        /// </summary>
        public static Guid FanType { get; } = new Guid("0c59900c-6f6a-4376-8f25-78573375d9e4");

        public static Guid AirFlowDesign { get; } = new Guid("1f13276a-40a2-4207-90d6-a494898a5d4f");

        public static Guid StaticPressureDesign { get; } = new Guid("0d2f6820-06cc-4c4e-a313-a750c0e8e50a");

        public static Guid TotalPressure { get; } = new Guid("cbfd878f-ed90-4729-840a-72480ffe5486");

        public static Guid AirFlow { get; } = new Guid("24415c8e-9017-41ee-8b7b-72822906369b");

        public static Guid StaticPressure { get; } = new Guid("59fe4d67-c4de-41eb-aa77-517ed4b659d6");

        public static Guid RotationSpeed { get; } = new Guid("56a22ff5-c3e6-4e64-8b1c-1ce518ce2e35");

        /// <summary>
        /// The motor keys come first, then the supply voltage, phase and frequency keys, then the
        /// current and pole-count keys.
        /// </summary>
        public static Guid ElectricMotorSize { get; } = new Guid("dca4d38d-37cb-4855-a32a-0e64ab400954");

        public static Guid ElectricMotorFrame { get; } = new Guid("a89efbe4-7e05-4042-9afa-13a056d66f7a");

        public static Guid ElectricMotorType { get; } = new Guid("0fd6a8dd-bb08-4c38-b59c-f1a88964bc8d");

        public static Guid SupplyVoltage { get; } = new Guid("0766fbaf-90e5-4ceb-9c0e-0000f78af070");

        public static Guid SupplyPhase { get; } = new Guid("c08c1ce1-9301-472c-9c7f-55f504194577");

        public static Guid SupplyFrequency { get; } = new Guid("540cd79b-31a0-48c6-984c-2c3ce7d26975");

        public static Guid ElectricMotorFullLoadAmps { get; } = new Guid("e7ba854a-9138-4849-9a3e-50ebd8e27ee3");

        public static Guid StartCurrent { get; } = new Guid("d90f5e5a-b1c1-4cbd-bb60-524b8625490c");

        public static Guid ElectricMotorPoles { get; } = new Guid("6be6579f-cb6b-4c29-83d7-036c68e9aa44");

        public static Guid ImpellerPitch { get; } = new Guid("995bae10-35d6-4f5f-946a-a62280174530");

        public static Guid NominalDiameter { get; } = new Guid("d7148040-b70e-4148-aea6-7686dfd5dbaf");

        public static Guid HubDiameter { get; } = new Guid("d90d1a8b-541c-4f7a-9e6b-2f4bdf89d3ab");

        public static Guid FanTotalEfficiency { get; } = new Guid("19ba2e01-cef5-4abf-93d3-789e12d66e9d");

        public static Guid FanAbsorbedPower { get; } = new Guid("2896f04e-9b0c-467c-a3cd-0f11c273ac22");

        public static Guid PowerPeak { get; } = new Guid("a7671c21-9070-49ed-b462-00188ceddf30");

        public static Guid FanStaticEfficiency { get; } = new Guid("4805a1e7-bac5-4d10-8646-557027c8697d");

        public static Guid ImpellerBladeMaterial { get; } = new Guid("99e43ea6-1680-4c58-8002-f91c3a8cbb3d");

        public static Guid OutletVelocity { get; } = new Guid("76a82ccb-1e4c-4a71-a766-969ae946304a");

        public static Guid FanQuantity { get; } = new Guid("40fdc107-768e-4a1d-9579-b98ddf5caec4");

        public static Guid ShippingMass { get; } = new Guid("93f93cfd-c83c-450a-b242-3d599079b17b");

        /// <summary>
        /// The inlet block has one sound power key per octave band from 63 Hz to 8000 Hz (eight
        /// bands: 63, 125, 250, 500, 1000, 2000, 4000, 8000), followed by a single 3 m sound
        /// pressure key.
        /// </summary>
        public static Guid SoundPower63HzInlet { get; } = new Guid("0ac8a352-bf56-47c4-a7d1-8ab34b6fffe6");

        public static Guid SoundPower125HzInlet { get; } = new Guid("c8146350-e0eb-4135-9360-3da1b8b5f904");

        public static Guid SoundPower250HzInlet { get; } = new Guid("c8684a99-62fe-4665-a2be-f70dbb8bec36");

        public static Guid SoundPower500HzInlet { get; } = new Guid("5afe29b0-981f-493b-ab81-9abe33dd18ca");

        public static Guid SoundPower1000HzInlet { get; } = new Guid("ed52becf-83ce-44fe-ac4d-3a46f4dd1a5f");

        public static Guid SoundPower2000HzInlet { get; } = new Guid("0e59270a-5946-49f0-ab29-4a3ecd383712");

        public static Guid SoundPower4000HzInlet { get; } = new Guid("a6e24978-3acf-4d59-b012-37eb7e3b5e80");

        public static Guid SoundPower8000HzInlet { get; } = new Guid("6225ca12-d12b-4cc8-a1fd-2554f896f2c0");

        public static Guid SoundPressureInlet3m { get; } = new Guid("0579cea4-f655-45a5-b35d-f15df75dc30f");

        /// <summary>
        /// The outlet block repeats the inlet layout band for band, eight sound power keys plus one
        /// 3 m pressure key, each with a Guid distinct from its inlet counterpart.
        /// </summary>
        public static Guid SoundPower63HzOutlet { get; } = new Guid("7b5bf77a-39cb-478e-8c5a-489ff0eec667");

        public static Guid SoundPower125HzOutlet { get; } = new Guid("1ff53d14-b699-4773-858d-4545926dae67");

        public static Guid SoundPower250HzOutlet { get; } = new Guid("7b668732-aea5-47fb-8ce3-acc4beb2d187");

        public static Guid SoundPower500HzOutlet { get; } = new Guid("01fe378d-9793-4bcf-8d75-d4c31e624904");

        public static Guid SoundPower1000HzOutlet { get; } = new Guid("056da028-bd41-4a74-a106-f1fbe2361153");

        public static Guid SoundPower2000HzOutlet { get; } = new Guid("2e954644-578d-4ddb-a7ae-5b82f265dd83");

        public static Guid SoundPower4000HzOutlet { get; } = new Guid("d570223d-779c-4883-bc59-6cdd72516930");

        public static Guid SoundPower8000HzOutlet { get; } = new Guid("c04e44e7-deb0-4fa1-8cbe-9fd2929aeeb3");

        public static Guid SoundPressureOutlet3m { get; } = new Guid("d045cd79-ed5f-4951-844e-b9837053e2a2");
    }
}
