/*
 * Builds JSON Schema text with the System.Text.Json schema exporter, either for one type or for a
 * method's parameters and return type. Both public methods go through GetSchema, which makes fresh
 * serializer options on each call, can add a string enum converter, and can drop item schemas that
 * describe objects.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Schema;
using System.Text.Json.Serialization;

namespace Org.Mule.Api.Metadata
{
    public class MetadataHelper
    {
        public string GetTypeMetadata(string assemblyFullyQualifiedName, bool isIncludeEnums, bool isIncludeComplexTypeOnArrayGeneration)
        {
            return GetSchema(Type.GetType(assemblyFullyQualifiedName, true), isIncludeEnums, isIncludeComplexTypeOnArrayGeneration).ToJsonString();
        }

        public string GetMethodMetadata(string assemblyFullyQualifiedName, string methodSignature, string assemblyFileUrl)
        {
            Type type = Assembly.LoadFrom(new Uri(assemblyFileUrl).LocalPath)
                .GetType(assemblyFullyQualifiedName.Split(',')[0], true);
            // First throws when no public method's ToString text exactly matches the signature.
            MethodInfo method = type.GetMethods().First(candidate => candidate.ToString() == methodSignature);
            JsonObject parameters = new JsonObject(method.GetParameters().ToDictionary(
                parameter => parameter.Name, parameter => GetSchema(parameter.ParameterType, true, true)));
            // A void method gives a JSON null under "returnType".
            JsonNode returnType = method.ReturnType == typeof(void) ? null : GetSchema(method.ReturnType, true, true);
            return new JsonObject { ["parameters"] = parameters, ["returnType"] = returnType }.ToJsonString();
        }

        private JsonNode GetSchema(Type type, bool isIncludeEnums, bool isIncludeComplexTypeOnArrayGeneration)
        {
            // Copying Default keeps the shared default instance unchanged when a converter is
            // added.
            JsonSerializerOptions options = new JsonSerializerOptions(JsonSerializerOptions.Default);
            if (isIncludeEnums)
            {
                options.Converters.Add(new JsonStringEnumConverter());
            }

            return options.GetJsonSchemaAsNode(type, new JsonSchemaExporterOptions
            {
                TransformSchemaNode = (context, schema) =>
                {
                    // The transform runs on every node, nested ones too, so arrays of primitives
                    // keep their items.
                    if (!isIncludeComplexTypeOnArrayGeneration && schema is JsonObject array
                        && array["items"] is JsonObject items && items.ContainsKey("properties"))
                    {
                        array.Remove("items");
                    }

                    return schema;
                }
            });
        }
    }
}
