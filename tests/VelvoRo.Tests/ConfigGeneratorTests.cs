/*
 * Round-trips the generated product catalogue through the key-exchange serializer. The answering
 * side wraps the XML in a Config element and encrypts it for the caller's public key, and the
 * calling side decrypts it and deserializes the first child back into the catalogue. A second test
 * checks that an answer made for an earlier exchange's key cannot be read.
 */
using System.Linq;
using System.Xml.Linq;
using SYRATO.DHSerializer_;
using VelvoRo.DataContracts.DataContracts_;
using VelvoRo.Libraries.ConfigGenerator_;
using Xunit;

namespace VelvoRo.Tests
{
    public class ConfigGeneratorTests
    {
        /// <summary>
        /// The service end wraps and encrypts the catalogue; the client end reads it back as
        /// ProductsConfigServiceClient does.
        /// </summary>
        [Fact]
        public void CatalogueComesBackThroughTheKeyExchange()
        {
            // The Config wrapper is what Root.FirstNode strips off again after decryption.
            var wrapped = new XElement("Config", XElement.Parse(new ConfigGenerator().GetSerializedConfig())).ToString();

            var received = DHSerializer.ExecuteServiceMethod(clientPublicKey => DHSerializer.AnswerServiceMethod(clientPublicKey, wrapped));
            var products = DataContractSerialization.DeSerialize<SYRATOProductsWithSetups>(XDocument.Parse(received).Root.FirstNode.ToString());

            Assert.Equal("Update_TCS Service Console.exe", products.ProductsWithSetups["TCS Service"]);
            Assert.Equal("servicesetup.exe", products.AppIdWithAppName[-100]);
            Assert.Equal(2, products.ProductInfos.Count(product => product.ApplicationId == 150000));
        }

        [Fact]
        public void AnswerMadeForAnotherClientKeyIsNotReadable()
        {
            string otherClientKey = null;
            // This first exchange only captures its client key; its result is thrown away.
            DHSerializer.ExecuteServiceMethod(clientPublicKey => DHSerializer.AnswerServiceMethod(otherClientKey = clientPublicKey, "<Config/>"));

            string received;
            try
            {
                // Answering with the earlier key may throw on decryption or may return something
                // other than the plain text; the test counts both as unreadable.
                received = DHSerializer.ExecuteServiceMethod(clientPublicKey => DHSerializer.AnswerServiceMethod(otherClientKey, "<Config/>"));
            }
            catch (System.Security.Cryptography.CryptographicException)
            {
                received = null;
            }

            Assert.NotEqual("<Config/>", received);
        }
    }
}
