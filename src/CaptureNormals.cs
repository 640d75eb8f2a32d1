/*
 * After this camera renders, draws _CameraNormalsTexture over the whole view as a screen-filling
 * quad.
 */
using UnityEngine;

public class CaptureNormals : MonoBehaviour {
	    Material mat;
	
	
	    void OnPostRender () {
	        // The material is built once from inline shader source and then reused. ZTest Always
	        // and Cull Off let the quad draw over everything.
	        if (!mat) {
	            mat = new Material ( "Shader \"Hidden/SetAlpha\" {" +
                                   "SubShader {" +
                                    "    Pass {" +
                                    "        ZTest Always Cull Off ZWrite Off" +
                                    "        SetTexture [_CameraNormalsTexture] { combine texture }" +
                                    "    }" +
                                    "    }" +
                                    "}" );
	        }
	
	        GL.PushMatrix ();
	        // Orthographic 0 to 1 coordinates make the unit quad span the viewport, and PopMatrix
	        // restores the matrices afterward.
	        GL.LoadOrtho ();
	        for (int i = 0; i < mat.passCount; ++i) {
	            mat.SetPass (i);
	            GL.Begin (GL.QUADS);
	            GL.TexCoord (new Vector3 (0, 0, 0));
	            GL.Vertex3 (0, 0, 0.1f);
	            GL.TexCoord (new Vector3 (1, 0, 0));
	            GL.Vertex3 (1, 0, 0.1f);
	            GL.TexCoord (new Vector3 (1, 1, 0));
	            GL.Vertex3 (1, 1, 0.1f);
	            GL.TexCoord (new Vector3 (0, 1, 0));
	            GL.Vertex3 (0, 1, 0.1f);
	            GL.End ();
	        }
	        GL.PopMatrix ();
    }
		

}
