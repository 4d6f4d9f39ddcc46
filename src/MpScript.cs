/*
 * Holds x and y positions for map buttons, chosen by button count and fasl; getX and getY return
 * entry numBtn of the chosen table.
 */
using UnityEngine;

public class MpScript  {

	float[] x;
	float[] y;


	/// <summary>
	/// Only counts 5, 10, 15 and 20 have tables; any other count leaves x and y null. fasl picks a
	/// variant only for 5 (0 or other) and for 20 (even or odd). Every table starts at (0, -5.5)
	/// and ends at y 4, with y rising by index.
	/// </summary>
	public MpScript (int tedadBtn,int fasl)
	{
		if (tedadBtn == 5)
		{
			if (fasl == 0)
			{
				 x = new float[]{ 0, 0f, 0.9f, -0.9f, 0.0f};
				 y = new float[]{ -5.5f, -3.3f, -0.5f, 1.4f, 4f};
			}else{
				 x = new float[]{ 0, 1.3f, 0f, -1.4f, 0f};
				 y = new float[]{ -5.5f, -3.2f, -1f, 1.5f, 4f};
			}
		}else if(tedadBtn == 10)
		{
			x = new float[]{ 0, 0f,   2f,  0.7f, -1.3f, 0f ,0f,  -2.1f, 0.9f, 0f};
			y = new float[]{-5.5f,-4.2f, -3.4f,-2.7f,-1.7f,-0.6f,0.7f, 1.8f, 2.8f,4f};
		}
		else if(tedadBtn == 15)
		{
			x = new float[] { 0f , 0f , 1.3f , 1.3f , 0f , -1.3f , -1.3f , 0f , 0f , 1.1f,2.2f,0.5f,-1.5f,0f,0f} ;
			y = new float[] {-5.5f,-4.5f, -4f, -3f,-2.6f,-2.2f,-1.1f,-0.7f,0.3f,0.8f,1.2f,1.9f,2.5f,3f,4f};
		}else if(tedadBtn == 20)
		{
			if (fasl % 2 == 0)
			{
				x = new float[] { 0f , 1.1f , 2.2f , 1.1f , 0f , -1.2f , -2.3f , -1.2f , 0.9f , 2f , 2f ,0.9f ,-1.1f , -2.3f ,-1.1f,0.3f ,1.6f, 1.6f , 0.8f,0f} ;
				y = new float[] {-5.5f ,-5f , -4.5f, -4 , -3.6f , -3.1f , -2.55f , -2.2f , -1.7f , -1.4f , -0.5f ,-0.2f ,0.3f , 0.7f , 1.2f , 1.7f , 2.1f , 3f , 3.5f , 4f};
			}else
			{
				x = new float[] { 0f , 0.9f , 1.8f , 2.3f , 1.3f , 0.3f, -0.8f, -1.9f, -0.6f, 0.4f, 1.3f, 2.2f, 1.1f, 0f, -1f, -1.9f, -1.9f, -1f, 0f, 0f};
				y = new float[] {-5.5f, -5f , -4.5f, -3.6f, -3.3f , -3.1f , -2.8f , -2.5f , -1.8f , -1.3f, -0.8f, -0.3f, 0.1f, 0.5f, 0.8f, 1.1f, 2f,2.5f ,3f , 4f};
			}
		}

	}

	/// <summary>
	/// numBtn must lie between 0 and the button count minus 1.
	/// </summary>
	public float getX(int numBtn)
		{
		return x[numBtn];
	}
	public float getY(int numBtn)
		{
			return y[numBtn];
		}

}
