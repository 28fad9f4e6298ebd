// Stands in for the host game's graphics: textures, models and a renderer that only records draws.
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Engine.Graphics
{
	public class Texture2D
	{
		public string Name;

		public Texture2D(string name)
		{
			Name = name;
		}
	}

	/// <summary>
	/// Draws nothing; keeps a line for each draw instead.
	/// </summary>
	public class PrimitivesRenderer3D
	{
		public List<string> Draws = new List<string>();
	}

	public class ModelBone
	{
		public Matrix Transform = Matrix.Identity;

		public ModelBone ParentBone;
	}

	public class ModelMeshPart
	{
		public string Name;
	}

	public class ModelMesh
	{
		public string Name;

		public ModelBone ParentBone = new ModelBone();

		public List<ModelMeshPart> MeshParts = new List<ModelMeshPart>();
	}

	public class Model
	{
		public List<ModelMesh> Meshes = new List<ModelMesh>();

		/// <summary>
		/// Reads &lt;Model&gt;&lt;Mesh Name="..." /&gt;&lt;/Model&gt;: each mesh with an identity bone and one empty part.
		/// </summary>
		public static Model Load(XElement node)
		{
			Model model = new Model();
			foreach (XElement element in node.Elements("Mesh"))
			{
				ModelMesh mesh = new ModelMesh { Name = (string)element.Attribute("Name") };
				mesh.MeshParts.Add(new ModelMeshPart { Name = mesh.Name });
				model.Meshes.Add(mesh);
			}
			return model;
		}

		public ModelMesh FindMesh(string name, bool throwIfNotFound)
		{
			ModelMesh mesh = Meshes.Find(m => m.Name == name);
			if (mesh == null && throwIfNotFound)
			{
				throw new InvalidOperationException($"Mesh \"{name}\" not found.");
			}
			return mesh;
		}
	}
}
